using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("in-process engine")]
    public class ItemRulesTests
    {
        [Fact]
        public void AnItemIsInReachWithinItsRangeAndFreeOnlyWhileNobodyHoldsIt()
        {
            GameObject go = new GameObject("beer");
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<BoxCollider2D>();
            Item item = go.AddComponent<Item>();
            item.pickUpRange = 0.9f;
            Assert.Contains(item, Item.itemsOnStage);
            Assert.True(item.IsNearMe(new Vector3(0.8f, 0, 0)));
            Assert.False(item.IsNearMe(new Vector3(1f, 0.2f, 0)));
            Assert.True(item.CanBePickedUp());
            item.DisablePhysic();
            Assert.False(item.CanBePickedUp());
            item.EnablePhysic();
            Assert.True(item.CanBePickedUp());
            Object.Destroy(go);
            Engine.Step();
            Assert.DoesNotContain(item, Item.itemsOnStage);
        }
    }
}
