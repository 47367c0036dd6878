/// <summary>
/// The wiki pager's indicator: the settings indicator's labels, driven by the wiki's currentPos.
/// </summary>
public class HorziontalScrollIndicator : SettingsScrollIndicator
{
}
