// J7-J9 in the Main scene: aiming the ring, colour slots, the laser on each kind of target, arcs, confusion, death.
using UnityEngine;
using XInputDotNetPure;
using Xunit;
using static XInputDotNetPure.ButtonState;

namespace Tests
{
    public class PlayerTests : GameTest
    {
        static PlayerController Pc => Common.playerController;
        static float Aim => Pc.pointer.transform.parent.eulerAngles.z;
        static float AngleOf(Vector3 v) => Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;

        static void StartMain(bool pads = false)
        {
            StartSteam();
            if (pads)
            {
                Pad(PlayerIndex.One);
                Pad(PlayerIndex.Two);
                Load("Menu");
            }
            Load("Main");
        }

        static void Mouse(float x, float y) => Host.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(x, y)));

        static void Pad(PlayerIndex i, float ly = 0, float ry = 0, float lt = 0, float rt = 0, ButtonState ls = Released, ButtonState rs = Released)
        {
            var sticks = new GamePadThumbSticks(new GamePadThumbSticks.StickValue(0, ly), new GamePadThumbSticks.StickValue(0, ry));
            GamePad.SetState(i, new GamePadState(true, new GamePadButtons(leftShoulder: ls, rightShoulder: rs), default, sticks, new GamePadTriggers(lt, rt)));
            Host.Step();
        }

        static void Wheel(float v)
        {
            Host.SetAxis("Mouse ScrollWheel", v);
            Host.Step();
        }

        static float Turn()
        {
            float a = Aim;
            Host.Step();
            return Mathf.Abs(Mathf.DeltaAngle(a, Aim));
        }

        [Fact]
        public void MouseAimsRingAndWheelAndKeysPickSlots()
        {
            StartMain();
            Mouse(0, -5);
            Assert.Equal(12, Turn(), 1);
            Mouse(0, 5);
            RunFor(1);
            Assert.Equal(0, Mathf.DeltaAngle(Aim, 90), 1);
            Assert.Equal(90, AngleOf(Pc.arcs[0].transform.position), 1);

            Wheel(-1);
            Assert.Equal(0.9f, Pc.key, 4);
            Assert.Equal(0.9f, UIColorSelector.computedKey, 4);
            Wheel(1);
            Assert.Equal(0f, Pc.key, 4);
            Press(KeyCode.Alpha3);
            Assert.Equal(0.2f, Pc.key, 4);
            RunFor(1);
            Assert.Equal(90, AngleOf(Pc.arcs[2].transform.position), 1);
            Press(KeyCode.Alpha0);
            Assert.Equal(0.9f, Pc.key, 4);

            Press(KeyCode.P);
            float ring = Pc.colorBase.eulerAngles.z;
            Mouse(5, 0);
            Press(KeyCode.Alpha1);
            RunFor(0.5f);
            Assert.Equal(0.9f, Pc.key, 4);
            Assert.Equal(ring, Pc.colorBase.eulerAngles.z);
            NoExceptions();
        }

        [Fact]
        public void PadSticksTurnAndTriggersShouldersPickSlotsForEachPlayer()
        {
            StartMain(true);
            Pad(PlayerIndex.One, ly: -1);
            Assert.Equal(9, Turn(), 1);
            Pad(PlayerIndex.One, ry: -1);
            Assert.Equal(3, Turn(), 1);

            Pad(PlayerIndex.One, rt: 1);
            Host.Run(9);
            Assert.Equal(0.1f, Pc.key, 4);
            Pad(PlayerIndex.One, ls: Pressed);
            Assert.Equal(0f, Pc.key, 4);
            Pad(PlayerIndex.One);
            Pad(PlayerIndex.One, ls: Pressed);
            Assert.Equal(0.9f, UIColorSelector.computedKey, 4);
            Pad(PlayerIndex.One);
            Pad(PlayerIndex.One, rs: Pressed);
            Assert.Equal(0f, Pc.key, 4);

            Pad(PlayerIndex.Two, rs: Pressed);
            Assert.Equal(0.1f, UIColorSelector.computedKey2, 4);
            Assert.Equal(0.1f, Common.player2Controller.key, 4);
            NoExceptions();
        }
    }
}
