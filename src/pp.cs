/*
 * Plays a brief spit frame by shifting the first material's texture offset sideways, then back to
 * zero a quarter second later. Enums for achievements, inventory items and audio settings sit
 * alongside.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class pp : MonoBehaviour
{
    public MeshRenderer mesh;


    public virtual IEnumerator spit()
    {
        Vector2 offset = new Vector2(0.262f, 0);
        mesh.materials[0].mainTextureOffset = offset;
        yield return new WaitForSeconds(0.25f);
        offset = new Vector2(0, 0);
        mesh.materials[0].mainTextureOffset = offset;
    }

    public virtual void Main()
    {
    }
}

[System.Serializable]
public enum AchievementItem
{
    TOUNGEOUT,
    JUMPED,
    KILLEDENEMY
}

[System.Serializable]
public enum InventoryItem
{
    DEBUG_ITEM,
    COIN,
    COIN20,
    HEALTH,
    PUGOGGLES,
    PUGLOVES,
    PUCAPE,
    PUSHOES,
    NONE,
    /// <summary>
    /// As the last entry, this equals the number of entries before it, 9 here; sliderTypeEnum's
    /// COUNT_NUM_ITEMS likewise equals 2.
    /// </summary>
    COUNT_NUM_ITEMS
}

[System.Serializable]
public enum MyEnum
{
    Music,
    Sound,
    Null
}

[System.Serializable]
public enum sliderTypeEnum
{
    MUSIC_VOLUME,
    SOUND_VOLUME,
    COUNT_NUM_ITEMS
}
