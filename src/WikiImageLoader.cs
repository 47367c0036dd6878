/*
 * Looks up a wiki sprite whose name equals the scene id, returning null if none matches, and picks
 * a random placeholder sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class WikiImageLoader : MonoBehaviour
{

    [SerializeField]
    private List<Sprite> wikiImages;

    [SerializeField]
    private List<Sprite> wikiImagesPlaceHolders;

    public Sprite getImage(string sceneID)
    {
        return wikiImages.Find(p => p.name == sceneID);
    }

    public Sprite getImagePlaceholder()
    {
        // The integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can be
        // chosen.
        int index = UnityEngine.Random.Range(0, wikiImagesPlaceHolders.Count);

        return wikiImagesPlaceHolders[index];
    }
}
