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

        static float Hp(Component c) => (float)c.GetType().GetField("health").GetValue(c);

        static GameObject Body(string layer, float x = 4, float y = 0, Transform parent = null)
        {
            var go = new GameObject("T");
            go.layer = LayerMask.NameToLayer(layer);
            go.transform.SetParent(parent);
            go.transform.position = new Vector3(x, y);
            go.AddComponent<CircleCollider2D>();
            go.AddComponent<SpriteRenderer>();
            if (!parent) go.AddComponent<Rigidbody2D>();
            return go;
        }

        static Hazard Hazard(string name = "Hazard", float x = 4, float y = 0)
        {
            var h = Object.Instantiate(Common.waveManager.waves[0].subWaves[0].spawner.prefab, new Vector3(x, y), Quaternion.identity).GetComponent<Hazard>();
            h.name = name;
            h.initialVelocity = 0;
            h.health = 1000;
            h.gameObject.SetActive(true);
            return h;
        }

        static Railer NewRailer(float hp)
        {
            var r = Body("Enemy").AddComponent<Railer>();
            r.body = r.GetComponent<SpriteRenderer>();
            r.bodyColorVariation = new Gradient();
            r.colorDisplays = new SpriteRenderer[0];
            r.cosmeticVFX = new ParticleSystem[0];
            r.health = hp;
            r.beam = r.gameObject.AddComponent<ParticleSystem>();
            return r;
        }

        static HBlackHole BlackHole(float damageRate)
        {
            var b = Body("BlackHole").AddComponent<HBlackHole>();
            b.spears = new ParticleSystem[0];
            b.minDistance = 100;
            b.damageRate = damageRate;
            b.health = 1000;
            return b;
        }

        static Component Target(string kind) => kind switch
        {
            "Hazard" => Hazard(),
            "Enemy" => NewRailer(1000),
            "BlackHole" => BlackHole(0),
            "EnemyDamageableProjectile" => Body(kind).AddComponent<MegaPlasmaBolt>(),
            _ => Body(kind).AddComponent<EnemyShield>(),
        };

        /// <summary>Aims at x, 0 for half a second, colours the target, then fires for the given frames.</summary>
        static void Fire(Component target, float key, int frames = 30, float x = 4, float y = 0)
        {
            Host.SetMouseButton(0, false);
            Mouse(x, y);
            RunFor(0.5f);
            (target as IColorable)?.Colorize(Color.white, key);
            Host.SetMouseButton(0, true);
            Host.Run(frames);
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
        public void LaserDamagesComplementaryHazard()
        {
            StartMain();
            var h = Hazard();
            Host.Step();
            float hp = h.health;
            Fire(h, 0.5f, 60);

            Assert.Equal(40, hp - h.health, 1);
            Assert.True(Pc.laserLR.enabled);
            Assert.InRange(Pc.laserLR.GetPosition(1).x, 3, 3.7f);
            Assert.True(Pc.DPSBar.fillAmount > 0.95f);
            Assert.True(Pc.accuracy.EntryCount > 0);
            Assert.Equal(1, Pc.accuracy.CurrentAverage, 3);
            Host.SetMouseButton(0, false);
            Host.Step();
            Assert.False(Pc.laserLR.enabled);
            NoExceptions();
        }

        [Theory]
        [InlineData("Enemy", 0.3f, 0.6f)]
        [InlineData("EnemyShield", 0.3f, 0.36f)]
        [InlineData("BlackHole", 0.5f, 0.5f)]
        [InlineData("EnemyDamageableProjectile", 0.5f, 0.5f)]
        public void LaserDamageByTargetKind(string kind, float key, float ratio)
        {
            StartMain();
            var t = Target(kind);
            if (t is MegaPlasmaBolt b) { b.colorVFX = new ParticleSystem[0]; b.health = 1000; }
            if (t is EnemyShield s) { s.sr = s.GetComponent<SpriteRenderer>(); s.health = 1000; }
            Host.Step();
            float hp = Hp(t);
            Fire(t, key);
            Assert.Equal(20 * ratio, hp - Hp(t), 1);
            NoExceptions();
        }

        [Fact]
        public void LaserPushesMetalAndColoursCrystal()
        {
            StartMain();
            Press(KeyCode.Alpha4);
            var metal = Hazard("Metal(Clone)", 3);
            var crystal = Hazard("Crystal(Clone)", -3);
            var nova = Hazard("Supernova(Clone)", 0, 3);
            metal.isMetallic = crystal.isMetallic = true;
            var spinner = new GameObject("Spinner").AddComponent<Rigidbody2D>();
            Body("Metal", 0, -3, spinner.transform);
            Host.Step();

            Fire(metal, 0, 10, 3);
            float push = metal.rb.velocity.x * metal.rb.mass;
            Assert.InRange(push, 1, 1.3f);

            Fire(nova, 0, 10, 0, 3);
            Assert.Equal(0.02f * push, nova.rb.velocity.y * nova.rb.mass, 3);

            Fire(spinner, 0, 10, 0, -3);
            Assert.InRange(spinner.velocity.y, 2, 3);

            Fire(crystal, 0, 2, -3);
            Assert.False(crystal.isMetallic);
            Assert.Equal(0.3f, crystal.colorKey, 4);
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
