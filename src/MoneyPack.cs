/*
 * MoneyPack gives every child SpriteRenderer the same sprite, using a list collected once in
 * Awake. MoneyPackInfo is a serializable record of a pack's icon, name, price and marketAction.
 */
using UnityEngine;
using System;

public class MoneyPack : MonoBehaviour
{
    private SpriteRenderer[] notes;

	void Awake () 
    {
        // Only renderers present at Awake are updated later, and the search includes this object's
        // own renderer.
        notes = GetComponentsInChildren<SpriteRenderer>();
    }

    void Start()
    {
        
    }

    public void UpdateSprite(Sprite spr)
    {
        foreach (var note in notes)
        {
            note.sprite = spr;
        }
    }
}

[Serializable]
public class MoneyPackInfo
{
    public Sprite icon;
    public string name;
    public string price;
    public string marketAction;
}
