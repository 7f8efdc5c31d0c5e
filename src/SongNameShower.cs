using System;
using UnityEngine;

public class SongNameShower : MonoBehaviour
{
    public static void ShowMusicName(string name) { throw new NotImplementedException(); }
}
