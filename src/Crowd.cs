using System;
using UnityEngine;

public class Crowd : MonoBehaviour
{
    public static void MakeCrowdEsult() { throw new NotImplementedException(); }
}
