/*
 * Lets a character play a one-shot effect sound by name through Util.PlayEffSound.
 */
using IxneLix.Common.Utility;
using UnityEngine;
using LuaFramework;

public class CharacterAudio : MonoBehaviour
{
    public void PlaySound(string audioName)
    {
        Util.PlayEffSound(audioName);
    }
}
