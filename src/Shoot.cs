using System;
using UnityEngine;

public class Shoot : MonoBehaviour
{
    public void StartShoot(Vector3 velocity, float lifetime, CharacterInterface shooter, float damage, float strength) { throw new NotImplementedException(); }
}
