/// <summary>
/// One entry of the level list in Resources/levels: the scene's file name (also the key of the
/// level's name and wiki texts), its par and its wiki page type.
/// </summary>
[System.Serializable]
public class SceneListItem
{
    public string fileName;
    public int pair;
    public WikiEntry.EntryType wikiEntryType;
}
