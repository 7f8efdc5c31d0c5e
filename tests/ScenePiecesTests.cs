using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 19: a few of the scene pieces acting in the scenes the start builds (the door is
    /// opened from the start in LobbyTests).
    /// </summary>
    [Collection("in-process engine")]
    public class ScenePiecesTests
    {
        [Fact]
        public void TheGearTurnsTheRaisedForegroundFadesAndTheCrowdPicksItsLooks()
        {
            InProcess.Boot();
            Engine.LoadScene("MainMenu");
            InProcess.Run(0.5f);
            Transform map = CanvasMenu.instance.map.transform;
            Transform gear = map.Find("gear");
            Vector3 turnedBefore = gear.rotation * Vector3.right;
            InProcess.Run(1f);
            Assert.NotEqual(turnedBefore, gear.rotation * Vector3.right);

            SpriteRenderer foreground = CanvasMenu.instance.map_up.transform.Find("foreground").GetComponent<SpriteRenderer>();
            Assert.True(foreground.color.a < 0.05f);
            CanvasMenu.instance.map_up.transform.position = Vector3.zero;
            InProcess.Run(1f);
            Assert.True(foreground.color.a > 0.95f);

            InProcess.Match(1);
            SpriteRenderer fan = GameObject.Find("fan_0").GetComponent<SpriteRenderer>();
            Assert.StartsWith("fan_look_", fan.sprite.name);
        }
    }
}
