using System;
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
    public static List<Item> itemsOnStage = new List<Item>();

    public Rigidbody2D itemRigidBody;

    public void Show() { throw new NotImplementedException(); }
    public void Hide() { throw new NotImplementedException(); }
    public void EnablePhysic() { throw new NotImplementedException(); }
    public void DisablePhysic() { throw new NotImplementedException(); }
    public bool CanBePickedUp() { throw new NotImplementedException(); }
    public bool IsNearMe(Vector3 position) { throw new NotImplementedException(); }
    public void OnItemTaken(CharacterInterface character) { throw new NotImplementedException(); }
    public void Use(CharacterInterface character) { throw new NotImplementedException(); }
    public bool TryAIUse(AIController ai) { throw new NotImplementedException(); }
}
