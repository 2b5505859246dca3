/*
 * Plain holder pairing an audio id and an attach id with an AudioInstance.
 */
using UnityEngine;
using IxneLix.Common;

public class AttachedAudioInfo
{
    public int auidoID;
    public long attachID;
    public AudioInstance audioInstance;
}
