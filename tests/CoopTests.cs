// The co-op missile base (coop set in the Menu's Settings) and its missiles in the Main scene.
using System.Linq;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

namespace Tests
{
    public class CoopTests : GameTest
    {
        /// <summary>
        /// Starts Steam, toggles coop through the Menu's MainMenu, optionally puts player 2 on the
        /// mouse instead of the pad, loads Main and returns player 2's missile base.
        /// </summary>
        static MissileBaseController Coop(bool coop = true, bool pad = true)
        {
            StartSteam(); Load("Menu");
            var menu = Object.FindObjectOfType<MainMenu>(); menu.ToggleCoop(coop);
            if (!pad) menu.SetP2UseGP(false);
            Load("Main");
            return Common.player2Controller;
        }

        static ButtonState B(bool b) => b ? ButtonState.Pressed : ButtonState.Released;

        /// <summary>
        /// Sets the first pad's left stick and its A and right-shoulder buttons; calling it with no
        /// arguments releases both buttons and centres the stick.
        /// </summary>
        static void Pad(float x = 0, float y = 0, bool a = false, bool rs = false) => GamePad.SetState(PlayerIndex.One, new GamePadState(true,
            new GamePadButtons(a: B(a), rightShoulder: B(rs)), thumbSticks: new GamePadThumbSticks(new GamePadThumbSticks.StickValue(x, y), default)));

        /// <summary>
        /// Every pooled missile, active or not, in the spawner's pool order.
        /// </summary>
        static Missile[] Missiles(MissileBaseController b) => b.missileSpawner.pooledObjects.Select(g => g.GetComponent<Missile>()).ToArray();

        // A plain hazard standing still, of the missile's complementary colour.
        static Hazard Rock(float x, float y)
        {
            var h = Make<Hazard>(x, y); (h.isRandomized, h.initialVelocity, h.health) = (false, 0, 100); h.Colorize(Color.red, .5f);
            return h;
        }

        /// <summary>
        /// Passes when the two points lie within 0.01 of each other.
        /// </summary>
        static void Near(Vector2 e, Vector2 a) => Assert.True((e - a).magnitude < .01f);

        [Fact]
        public void PadShotHitsHazardThenMissileIsReused()
        {
            var mbc = Coop();
            var rock = Rock(0, 6);
            // Aims straight up for half a second, then holds A for a single step so that one
            // missile fires.
            Pad(0, 1); RunFor(.5f);
            Pad(a: true); Host.Step(); Pad();
            var m = Missiles(mbc)[0];
            // The first pooled missile is the one fired, aimed at the rock's position (0, 6).
            Near(new Vector2(0, 6), m.target);
            RunFor(.6f); Assert.True(m.rb.velocity.magnitude > 10);
            RunFor(.8f);
            // The hit takes 30 of the rock's 100 health, hides the missile's visual and emits one
            // explosion, while the missile object itself stays active.
            Assert.Equal(70, rock.health, 3);
            Assert.True(!m.visual.activeSelf && m.explosionVFX.emittedCount == 1);
            RunFor(1.5f); Assert.False(m.gameObject.activeSelf);
            // Firing again reuses that same pooled missile and shows its visual again.
            Pad(a: true); Host.Step();
            Assert.True(m.gameObject.activeSelf && m.visual.activeSelf);
            NoExceptions();
        }

        [Theory, InlineData(false), InlineData(true)]
        public void BaseCursorAndTipsOnlyInCoop(bool coop)
        {
            var mbc = Coop(coop);
            Assert.True(mbc.gameObject.activeSelf == coop && mbc.cursor.activeSelf == coop);
            var text = Common.tipManager.tipText;
            string seen = ""; float at = 0;
            // Over 1150 steps, appends each newly shown tip to seen with a '|' before it, and
            // records the time at which a tip starting with P2 appears.
            for (int i = 0; i < 1150; i++, Host.Step())
                if (!seen.EndsWith(text.text)) { seen += "|" + text.text; if (text.text.StartsWith("P2")) at = Time.time; }
            // In coop the 'opposite color' tip is followed straight by 'Work together' and the P2
            // tip comes after 8 seconds; outside coop neither happens.
            Assert.Equal(coop, seen.Contains("opposite color|Work together"));
            Assert.Equal(coop, at > 8);
            NoExceptions();
        }

        [Theory, InlineData(false), InlineData(true)]
        public void PadAimsAndFiresInTurnInP2Colour(bool confused)
        {
            var mbc = Coop();
            var pc = Common.playerController;
            // The asserts below are taken after arc 1 has taken 50 damage with damage exponent 2.
            pc.arcHealthDamageExponent = 2; pc.arcs[1].TakeDamage(50); pc.isConfused = confused;
            // Holding the stick up-right with the right shoulder for 5 s drives the cursor to
            // (160/9, 10), that is 10 x 16/9 across, and turns the base to 324 degrees.
            Pad(1, 1, rs: true); RunFor(5);
            Near(new Vector2(160 / 9f, 10), mbc.cursor.transform.position);
            Assert.Equal(324, mbc.missileBase.eulerAngles.z, 2);
            // One press of A fires four missiles at once, and every spawn effect emits 40
            // particles.
            Pad(a: true); RunFor(1);
            var m = Missiles(mbc);
            Assert.Equal(4, m.Count(x => x.gameObject.activeSelf));
            Assert.True(mbc.explosionSpawnVFX.All(v => v.emittedCount == 40));
            // Confusion raises the missile key from 0.1 to 0.6 and takes its colour from
            // hueGradient2 at 0.2 instead of the base colour; arc 1 shows the base colour either
            // way.
            Assert.Equal(confused ? .6f : .1f, m[0].key, 3);
            Assert.Equal(mbc.color, pc.arcs[1].sr.color);
            Assert.Equal((confused ? Common.hueGradient2.Evaluate(.2f) : mbc.color).ToString(), m[0].color.ToString());
            Assert.Equal(7.5f, m[0].damage, 3);
            NoExceptions();
        }

        [Fact]
        public void MouseShotsActOnFirstTriggerByLayer()
        {
            // Player 2 is on the mouse, and five seconds pass before the targets are placed.
            var mbc = Coop(pad: false); RunFor(5);
            var hole = Make<HBlackHole>(-15, -3); hole.damageRate = 0;
            var rock = Rock(12, 3);
            var iron = Object.Instantiate(Prefabs().Find(p => p.name == "Metal"), new Vector3(9, 3), Quaternion.identity).GetComponent<Hazard>();
            iron.gameObject.SetActive(true);
            var crystal = Make<Crystal>(6, 3); iron.initialVelocity = crystal.initialVelocity = 0;
            var enemy = Make<Railer>(3, 3); enemy.colorKey = .25f;
            var healer = Make<Healer>(0, 3); var shield = In<EnemyShield>(healer);
            var heal = Object.Instantiate(Common.healSourcePrefab, new Vector3(-3, 3), Quaternion.identity).GetComponent<HealSource>();
            var spinner = Make<SteelSpinner>(-6, 3);
            var plasma = Make<MegaPlasmaBolt>(-15, 9); plasma.velocity = 0;
            var device = Make<SecurityDevice>(-12, 3); var pole = device.poles[0];
            // Standing still: the missiles act on them through their layers and components only.
            foreach (var b in new Behaviour[] { enemy, healer, spinner, device }) b.enabled = false;
            var arcs = Common.playerController.arcs; arcs[1].TakeDamage(50);
            Host.SetMousePosition(new Vector3(1440, 270)); Host.Step();
            Near(new Vector2(80 / 9f, -5), mbc.cursor.transform.position);
            // The shield and the pole get key 0.25, like the enemy, and the heal source key 0.
            shield.colorKey = .25f; heal.colorKey = 0; pole.colorKey = .25f;
            // For each target: wait, click for one step, then place the newest visible missile on
            // the target and step once, so that it meets that target first.
            foreach (var t in new Component[] { hole, rock, iron, crystal, enemy, shield, heal, spinner, plasma, pole })
            {
                RunFor(.3f);
                Host.SetMouseButton(0, true); Host.Step(); Host.SetMouseButton(0, false);
                // The shield and the blade met from outside, clear of the healer's and spinner's bodies.
                Missiles(mbc).Last(x => x.gameObject.activeSelf && x.visual.activeSelf).transform.position = t.transform.position + (t == spinner || t == shield ? Vector3.down : default);
                Host.Step();
            }
            RunFor(.5f);
            // Health left per target: black hole 15, rock 70, metal 1 (healthPurcent), enemy 10,
            // shield 7.5 and plasma bolt -5.
            Assert.Equal(new[] { 15, 70, 1, 10, 7.5f, -5 }, new[] { hole.health, rock.health, iron.healthPurcent, enemy.health, shield.health, plasma.health });
            Assert.True(iron.rb.velocity.y > 0 && spinner.GetComponent<Rigidbody2D>().velocity.y > 0);
            Assert.True(!crystal.isMetallic && crystal.color == mbc.color);
            // The heal source and the plasma bolt are destroyed, and arc 1 ends above the 50
            // health it had left.
            Assert.True(heal == null && plasma == null && arcs[1].health > 50);
            Assert.Equal(7, Common.explosionVFX.emittedCount);
            // Only the missile sent to the pole is still visible, and it has taken the pole's key
            // and colour.
            var m = Missiles(mbc).Single(x => x.gameObject.activeSelf && x.visual.activeSelf);
            Assert.True(m.key == pole.colorKey && m.color == pole.color);
            // Moved onto the rock, it deals 15 damage (70 to 55) and its visual is hidden.
            m.transform.position = rock.transform.position; Host.Step();
            Assert.True(rock.health == 55 && !m.visual.activeSelf);
            NoExceptions();
        }
    }
}
