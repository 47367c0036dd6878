/*
 * Filler entry for the credits scroll whose clicks do nothing.
 */
using UnityEngine;

public class CreditsVecticalListelement : ScrollListElement
{
    public override void Clicked()
    {
    }
}
