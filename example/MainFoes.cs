// The host's part standing in for Unity's scenes: the Main scene's foes, one prefab for each hazard, enemy,
// boss and projectile class in the game's scripts, on the layers the game's code reads, and the classic
// waves that bring them all in play (regular, bonus and boss waves, the demo ending after the last boss).
// Blank placeholder art; inspector values as a scene would give them.
using System.Linq;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Puts EnemyWaves on the classic pool and creates every classic spawner as a child of that
        /// pool. It then fills the ten main waves and three bonus waves from those spawners and
        /// returns the component, which BuildMain stores as common.ew.
        /// </summary>
        static EnemyWaves ClassicWaves(GameObject classicPool, GameObject hazard)
        {
            var pool = classicPool.transform;
            var ew = classicPool.AddComponent<EnemyWaves>();
            // Every classic spawner sits at distance 14 from the player and shows its first-spawn
            // tip for 5. The remaining arguments are the start count, interval and max count: the
            // hazards get 5 at start, an interval of 1.5 and a max of 6.
            Spawner S(string name, GameObject prefab, int start, float interval, int max, string tip) =>
                NewSpawner(name, pool, prefab, start, 14, interval, max, new Tip(tip, 5));
            // Leaving out the last two arguments gives startPurcent 0 and difficultyMultiplier 1.
            // Sub("Comets", comets, 0.5f) keeps that multiplier of 1 and sets startPurcent to 0.5.
            SubWave Sub(string name, Spawner spawner, float start = 0, float difficulty = 1) =>
                new SubWave { name = name, spawner = spawner, startPurcent = start, difficultyMultiplier = difficulty };
            // Each boss wave lasts 5 with a health-source ratio of 0.5. Its first subwave bursts
            // one boss from the spawner and is marked mustKill. Any extra subwaves, such as Boss
            // 3's shooters or Boss 4's cells, are appended after it by Concat.
            Wave Boss(string name, Spawner spawner, params SubWave[] more) =>
                NewWave(name, 5, 0.5f, new[] { new SubWave { name = "Boss", spawner = spawner, burst = 1, mustKill = true } }.Concat(more).ToArray());

            // The hazards and the bonus hazards use the same prefab but are separate spawners with
            // separate counts. The bonus spawner starts with 0 and allows up to 10.
            var hazards = S("HazardSpawner", hazard, 5, 1.5f, 6, "Shoot a hazard with the opposite colour to destroy it");
            var bonusHazards = S("BonusHazardSpawner", hazard, 0, 1, 10, "Bonus wave !");
            var comets = S("CometSpawner", CometPrefab(), 2, 3, 2, "Comets are fast: catch one");
            var bombs = S("BombSpawner", BombPrefab(), 2, 4, 2, "Bombs blow up what is around them");
            var metal = S("MetalSpawner", MetalPrefab(), 3, 3, 3, "Metal can't be hurt, but the laser pushes it");
            // The JugglerAch sits on the metal spawner's object and holds a reference back to that
            // spawner.
            metal.gameObject.AddComponent<JugglerAch>().spawner = metal;
            // One bolt prefab (radius 0.2, velocity 8, damage 5) serves both the shooters and
            // Boss1. Boss0 gets its own homing bolt instead.
            var bolt = BoltPrefab("Bolt", 0.2f, 8, 5);
            var shooters = S("ShooterSpawner", ShooterPrefab(bolt), 2, 4, 2, "Shooters fire at the ring: take them down");
            var railers = S("RailerSpawner", RailerPrefab(), 1, 5, 1, "A railer confuses your aim while it is close");
            var healers = S("HealerSpawner", HealerPrefab(), 1, 6, 1, "Healers mend the enemies around them");
            // The jammer is built inline with Foe: layer Hazard, radius 0.5, health 15, 50 points
            // and speed 2. Its range and circling speed are set through Prefab's setter.
            var jammers = S("JammerSpawner", Prefab(Foe<JammerDevice>("Jammer", "Hazard", 0.5f, 15, 50, 2), j => { j.range = 7; j.circlingAngularSpeed = 20; }), 1, 8, 1, "A jammer scrambles the screen");
            var spinners = S("SteelSpinnerSpawner", SteelSpinnerPrefab(), 3, 3, 3, "Steel spinners grind the ring: push them off");
            var blackHoles = S("BlackHoleSpawner", BlackHolePrefab(), 1, 5, 1, "A black hole drains every arc: close it fast");
            var supernovas = S("SupernovaSpawner", SupernovaPrefab(), 1, 4, 1, "Dodge the supernova's spears");
            var security = S("SecurityDeviceSpawner", SecurityDevicePrefab(), 1, 8, 1, "Fire through a lens to take its colour");
            var wormHoles = S("WormHoleSpawner", WormHolePrefab(), 1, 5, 1, "A worm hole bends time");
            // The final boss cells start at 4 and allow a max of 4, with an interval of 1 and an
            // empty tip. Each cell's fadeSpeed lies between 0.5 and 1.
            var cells = S("FinalBossCellSpawner", Prefab(Foe<FinalBossCells>("FinalBossCell", "Hazard", 0.4f, 8, 0, 1), c => c.fadeSpeed = new Range(0.5f, 1)), 4, 1, 4, "");
            // All four boss spawners start with 1, with interval 0 and max 0. Each boss is brought
            // in by its boss wave's burst of one, and the loop index picks the class in
            // BossPrefab.
            var bosses = new Spawner[4];
            for (int i = 0; i < 4; i++) bosses[i] = S("Boss" + i + "Spawner", BossPrefab(i, bolt), 1, 0, 0, "");

            // The array's order is the order of play. Regular and boss waves alternate from Wave 2
            // on, so Boss 1 sits at index 2 and Wave 6 at index 9. Wave 6 is the only regular wave
            // that lasts 60 rather than 20.
            ew.waves = new[]
            {
                NewWave("Wave 1", 20, 1, Sub("Hazards", hazards), Sub("Comets", comets, 0.5f)),
                NewWave("Wave 2", 20, 1, Sub("Hazards", hazards, 0, 1.5f), Sub("Shooters", shooters), Sub("Bombs", bombs, 0.3f)),
                Boss("Boss 1", bosses[0]),
                NewWave("Wave 3", 20, 1, Sub("Railers", railers), Sub("Healers", healers, 0.2f), Sub("Metal", metal), Sub("Jammers", jammers, 0.5f)),
                Boss("Boss 2", bosses[1]),
                NewWave("Wave 4", 20, 1, Sub("Steel spinners", spinners), Sub("Black holes", blackHoles, 0.3f), Sub("Supernovas", supernovas, 0.6f)),
                Boss("Boss 3", bosses[2], Sub("Shooters", shooters)),
                NewWave("Wave 5", 20, 1, Sub("Security devices", security), Sub("Worm holes", wormHoles, 0.5f), Sub("Hazards", hazards)),
                Boss("Boss 4", bosses[3], Sub("Cells", cells)),
                NewWave("Wave 6", 60, 1, Sub("Hazards", hazards, 0, 2), Sub("Bombs", bombs), Sub("Comets", comets), Sub("Shooters", shooters)),
            };
            // NewWave sets no tips, so the opening controls tip is added here at time 0, on the
            // first wave only.
            ew.waves[0].tips.Add(new Wave.TipTimeTuple(new Tip("Turn the ring toward the mouse and hold the left button to fire", 5), 0));
            // Each bonus wave lasts 10 with a health-source ratio of 2. Only the first one uses an
            // explicit burst: 6 bonus hazards at startPurcent 0.1.
            ew.bonusWaves = new[]
            {
                NewWave("Bonus Hazards", 10, 2, new SubWave { name = "Burst", spawner = bonusHazards, burst = 6, startPurcent = 0.1f }),
                NewWave("Bonus Comets", 10, 2, Sub("Comets", comets, 0, 2)),
                NewWave("Bonus Metal", 10, 2, Sub("Metal", metal, 0, 2)),
            };
            ew.spawnHealthInterval = 15;
            // There are four entries, the same as the number of boss spawners.
            ew.preventSpawnHealthBossIntervals = new float[] { 20, 20, 20, 20 };
            // The demo ends on reaching Wave 6, after the last boss.
            ew.maxDemoWave = 9;
            return ew;
        }

        /// <summary>
        /// Creates the object with Add, sets its layer and adds a Rigidbody2D, a circle of the
        /// given radius and a SpriteRenderer. The Hazard and Enemy branches are checked separately,
        /// so a type that is neither gets only this body. Speed defaults to 0, which matters to the
        /// Hazard branch.
        /// </summary>
        static T Foe<T>(string name, string layer, float radius, float health, int points, float speed = 0) where T : Component
        {
            var f = Add<T>(name);
            var go = f.gameObject;
            go.layer = Layer(layer);
            go.AddComponent<Rigidbody2D>();
            Circle(go, radius);
            var sr = go.AddComponent<SpriteRenderer>();
            if (f is Hazard h)
            {
                h.colorDisplays = new[] { sr };
                h.cosmeticVFX = new ParticleSystem[0];
                h.health = health;
                h.points = points;
                h.initialVelocity = speed;
                // Moving hazards (speed above 0) are randomized and get a random spin between -30
                // and 30. A still hazard gets a range of 0 to 0, so it has no spin.
                h.isRandomized = speed > 0;
                // A hazard that isn't randomized takes initialTorque.max as its spin.
                h.initialTorque = speed > 0 ? new Range(-30, 30) : new Range(0, 0);
                h.sizeRange = new Range(0.8f, 1.2f);
                h.randVelRange = new Range(-0.5f, 0.5f);
                // Only moving hazards are disabled after 10 off screen, using the root sprite
                // renderer.
                if (speed > 0) OffScreenDisable(go, sr, 10);
            }
            if (f is Enemy e)
            {
                // Enemies get a separate Body sprite as a child. Their colorDisplays still point
                // at the root's sprite renderer.
                e.body = Add<SpriteRenderer>("Body", f.transform);
                e.bodyColorVariation = Grad(Color.white, new Color(0.8f, 0.8f, 0.8f, 1));
                e.colorDisplays = new[] { sr };
                e.cosmeticVFX = new[] { Add<ParticleSystem>("Glow", f.transform) };
                e.health = health;
                e.points = points;
                // These are shared enemy defaults that the prefab builders overwrite afterwards:
                // railers use distance 5, healers 8, and bosses use angularSpeed 3 with a
                // propulsing force of (300, 0).
                e.distance = 7;
                e.angularSpeed = 5;
                e.circlingAngularSpeed = 10;
                e.localPropulsingForce = new Vector2(200, 0);
            }
            return f;
        }

        /// <summary>
        /// Runs the setter on the fresh component before Host.MakePrefab, so the prefab is made
        /// after the values are in place.
        /// </summary>
        static GameObject Prefab<T>(T c, System.Action<T> set) where T : Component
        {
            set(c);
            return Host.MakePrefab(c.gameObject);
        }

        /// <summary>
        /// The plain hazard has radius 0.5, health 10, 10 points and speed 2, so it counts as a
        /// randomized, moving hazard.
        /// </summary>
        static GameObject HazardPrefab() => Prefab(Foe<Hazard>("Hazard", "Hazard", 0.5f, 10, 10, 2), h => { });

        /// <summary>
        /// The comet is faster (speed 6) with less health (6) and more points (50) than a hazard,
        /// and it carries a TrailRenderer.
        /// </summary>
        static GameObject CometPrefab() => Prefab(Foe<Comet>("Comet", "Hazard", 0.4f, 6, 50, 6), c => c.gameObject.AddComponent<TrailRenderer>());

        static GameObject BombPrefab() => Prefab(Foe<Bomb>("Bomb", "Hazard", 0.5f, 10, 20, 1.5f), b => b.explosionVFXCount = 30);

        /// <summary>
        /// Metal uses the plain Hazard class with isMetallic set, a grey colour and 0 points.
        /// </summary>
        static GameObject MetalPrefab() => Prefab(Foe<Hazard>("Metal", "Hazard", 0.5f, 10, 0, 1.5f), m => { m.isMetallic = true; m.color = Color.grey; });

        /// <summary>
        /// Builds a bolt prefab on the EnemyProjectile layer. The radius, velocity and damage come
        /// from the caller. The homing bolt and the small plasma bolts are also made here.
        /// </summary>
        static GameObject BoltPrefab(string name, float radius, float velocity, float damage)
        {
            var b = Add<Bolt>(name);
            b.gameObject.layer = Layer("EnemyProjectile");
            b.gameObject.AddComponent<Rigidbody2D>();
            Circle(b.gameObject, radius, true);
            b.gameObject.AddComponent<SpriteRenderer>();
            b.colorVFX = new[] { Add<ParticleSystem>("Trail", b.transform) };
            b.velocity = velocity;
            b.damage = damage;
            b.muzzleFlashScale = 1;
            // A shot that hits nothing leaves the arena and goes.
            b.gameObject.AddComponent<TimedDestroy>().time = 6;
            return Host.MakePrefab(b.gameObject);
        }

        /// <summary>
        /// The two spawn points sit 0.9 ahead of the shooter, mirrored at y 0.3 and -0.3. The
        /// shooter fires the shared bolt at a fire rate of 1.
        /// </summary>
        static GameObject ShooterPrefab(GameObject bolt) => Prefab(Foe<Shooter>("Shooter", "Enemy", 0.6f, 20, 100), s =>
        {
            s.fireRate = 1;
            s.shotPrefab = bolt;
            s.spawns = new[] { Obj("SpawnL", s.transform, new Vector3(0.9f, 0.3f)).transform, Obj("SpawnR", s.transform, new Vector3(0.9f, -0.3f)).transform };
        });

        /// <summary>
        /// The railer holds a closer distance (5) than the enemy default of 7. Its maxDistance is 6
        /// and its confuseTime is 2.
        /// </summary>
        static GameObject RailerPrefab() => Prefab(Foe<Railer>("Railer", "Enemy", 0.6f, 25, 120), r =>
        {
            r.distance = 5;
            r.beam = Add<ParticleSystem>("Beam", r.transform);
            r.maxDistance = 6;
            r.confuseTime = 2;
        });

        static GameObject HealerPrefab() => Prefab(Foe<Healer>("Healer", "Enemy", 0.6f, 20, 120), h =>
        {
            h.distance = 8;
            h.healRate = 3;
            h.range = 4;
            // The healer's enemy mask takes both the Enemy and Heal layers.
            h.enemyLayer = LayerMask.GetMask("Enemy", "Heal");
            // The shield is a child on its own EnemyShield layer, with a circle of radius 1.2,
            // half-transparent white, health 15 and 50 points.
            var shield = Add<EnemyShield>("Shield", h.transform);
            shield.gameObject.layer = Layer("EnemyShield");
            Circle(shield.gameObject, 1.2f, true);
            shield.sr = shield.gameObject.AddComponent<SpriteRenderer>();
            shield.sr.color = new Color(1, 1, 1, 0.5f);
            shield.health = 15;
            shield.points = 50;
            // Its healing spray mends the enemies it reaches (ParticleHeal heals from this layer only).
            var spray = Add<ParticleHeal>("HealSpray", h.transform);
            spray.gameObject.layer = Layer("EnemyProjectile");
            spray.heal = 2;
            // ParticleSystem.collision returns a module struct whose setters write through to the
            // system. Setting collidesWith on this local copy therefore changes the spray itself,
            // limiting its collisions to the Enemy layer.
            var col = spray.gameObject.AddComponent<ParticleSystem>().collision;
            col.collidesWith = LayerMask.GetMask("Enemy");
        });

        static GameObject SteelSpinnerPrefab() => Prefab(Foe<SteelSpinner>("SteelSpinner", "Enemy", 0.6f, 30, 150), s =>
        {
            // Its blade faces the player (the -up side), which the laser pushes instead of hurting.
            s.angleSubstract = -90;
            // Unlike the enemy default of (200, 0), the propulsion here points along local -y.
            // That matches angleSubstract -90 and the blade placed at y -0.6.
            s.localPropulsingForce = new Vector2(0, -150);
            s.circlingAngularSpeed = 20;
            s.meleeAngularSpeed = 30;
            s.raycastDist = 2.5f;
            s.damageRate = 5;
            s.playerLayer = LayerMask.GetMask("Player");
            s.sparks = Add<ParticleSystem>("Sparks", s.transform);
            var blade = Obj("Blade", s.transform, new Vector3(0, -0.6f));
            // The blade is a child with its own small circle on the Metal layer, separate from the
            // spinner's Enemy-layer body.
            blade.layer = Layer("Metal");
            Circle(blade, 0.3f);
        });

        /// <summary>
        /// With damage 0 this returns a plain "Spears" particle system. With positive damage it
        /// also adds a ParticleDamage that damages over time with force 50 and collides only with
        /// the Player layer. The black hole and worm hole call it with 0; the supernova calls it
        /// with 10.
        /// </summary>
        static ParticleSystem[] Spears(Component c, float damage = 0)
        {
            var ps = Add<ParticleSystem>(damage > 0 ? "FireSpears" : "Spears", c.transform);
            if (damage > 0)
            {
                var pd = ps.gameObject.AddComponent<ParticleDamage>();
                pd.damage = damage;
                pd.overTime = true;
                pd.force = 50;
                var col = ps.collision;
                col.collidesWith = LayerMask.GetMask("Player");
            }
            return new[] { ps };
        }

        /// <summary>
        /// The black hole has its own BlackHole layer and a radius of 1. Foe gets no speed here, so
        /// the body's initialVelocity of 1 is set on the component afterwards.
        /// </summary>
        static GameObject BlackHolePrefab() => Prefab(Foe<HBlackHole>("BlackHole", "BlackHole", 1, 30, 100), b =>
        {
            b.initialVelocity = 1;
            b.damageRate = 1;
            b.minDistance = 6;
            b.circlingAngularSpeed = 10;
            b.growingRate = 0.05f;
            b.minimizingRate = 0.5f;
            b.distorsion = Add<SpriteRenderer>("Distorsion", b.transform);
            b.spears = Spears(b);
        });

        /// <summary>
        /// The supernova sits on the Hazard layer with health 40. Its lifeTime of 12 and spears of
        /// damage 10 are set through the setter.
        /// </summary>
        static GameObject SupernovaPrefab() => Prefab(Foe<Supernova>("Supernova", "Hazard", 1, 40, 100), s =>
        {
            s.initialVelocity = 1;
            s.pepertualTorque = 5;
            s.lifeTime = 12;
            s.minDistance = 7;
            s.circlingAngularSpeed = 15;
            s.minimizingRate = 0.5f;
            s.distorsion = Add<SpriteRenderer>("Distorsion", s.transform);
            s.distorsionExplosion = Add<ParticleSystem>("DistorsionExplosion", s.transform);
            s.spears = Spears(s, 10);
        });

        /// <summary>
        /// The worm hole shares the BlackHole layer. Its time scale settings run from 0.6 to 1.2
        /// with an acceleration of 0.2.
        /// </summary>
        static GameObject WormHolePrefab() => Prefab(Foe<WormHole>("WormHole", "BlackHole", 1, 30, 100), w =>
        {
            w.initialVelocity = 1;
            w.minDistance = 7;
            w.timeScaleAccel = 0.2f;
            w.minTimeScale = 0.6f;
            w.maxTimeScale = 1.2f;
            w.circlingAngularSpeed = 10;
            w.growingRate = 0.02f;
            w.minimizingRate = 0.5f;
            w.distorsion = Add<SpriteRenderer>("Distorsion", w.transform);
            w.spears = Spears(w);
        });

        static GameObject SecurityDevicePrefab() => Prefab(Foe<SecurityDevice>("SecurityDevice", "Hazard", 0.6f, 20, 60), d =>
        {
            d.distance = 6;
            d.circlingAngularSpeed = 10;
            d.poles = new ColorPole[2];
            for (int i = 0; i < 2; i++)
            {
                // A lens: the pole's sprite, and its collider on the Len layer as a child.
                var pole = d.poles[i] = Add<ColorPole>("ColorPole", d.transform, new Vector3(i == 0 ? 1.5f : -1.5f, 0));
                pole.gameObject.AddComponent<SpriteRenderer>();
                var len = Obj("Len", pole.transform);
                len.layer = Layer("Len");
                Circle(len, 0.5f, true);
            }
        });

        /// <summary>
        /// Foe gets speed 1 here, which sets isRandomized and a spin between -30 and 30. The setter
        /// then turns both back off, leaving the crystal unrandomized with zero torque.
        /// </summary>
        static GameObject CrystalPrefab() => Prefab(Foe<Crystal>("Crystal", "NonBlockingHazard", 0.4f, 10, 0, 1), c =>
        {
            c.isRandomized = false;
            c.initialTorque = new Range(0, 0);
            c.isMetallic = true;
            c.color = Color.grey;
            c.orbitingSpeedAroundBoss = 60;
            c.minDistOrbit = 3;
            c.collisionDamage = 10;
            c.trail = c.gameObject.AddComponent<TrailRenderer>();
            c.bling = Add<ParticleSystem>("Bling", c.transform);
            c.metalFX = Obj("MetalFX", c.transform);
        });

        /// <summary>
        /// Builds the small plasma bolt prefab first (radius 0.15, velocity 6, damage 3) and hands
        /// it to the mega bolt with a count of 6. The mega bolt sits on EnemyDamageableProjectile
        /// with health 10 and is removed by TimedDestroy after 10.
        /// </summary>
        static GameObject MegaPlasmaBoltPrefab()
        {
            var small = BoltPrefab("SmallPlasmaBolt", 0.15f, 6, 3);
            var m = Add<MegaPlasmaBolt>("MegaPlasmaBolt");
            m.gameObject.layer = Layer("EnemyDamageableProjectile");
            m.gameObject.AddComponent<Rigidbody2D>();
            Circle(m.gameObject, 0.5f, true);
            m.gameObject.AddComponent<SpriteRenderer>();
            m.colorVFX = new[] { Add<ParticleSystem>("Glow", m.transform) };
            m.velocity = 3;
            m.damage = 15;
            m.muzzleFlashScale = 3;
            m.health = 10;
            m.smallPlasmaBoltPrefab = small;
            m.smallPlasmaBoltCount = 6;
            m.gameObject.AddComponent<TimedDestroy>().time = 10;
            return Host.MakePrefab(m.gameObject);
        }

        // The bosses: Boss0 and Boss1 fire bolts (Boss0's home on the ring), Boss1 also carries the mega
        // laser's beam, Boss2 fires mega plasma bolts and Boss3 throws the crystals that orbit it.
        static GameObject BossPrefab(int index, GameObject bolt)
        {
            // Casting the first arm to Enemy gives the switch a common type. Any index other than
            // 0, 1 or 2 gives Boss3. Health rises from 150 to 300 and points from 1000 to 3000.
            var boss = index switch
            {
                0 => (Enemy)Foe<Boss0>("Boss0", "Enemy", 1.2f, 150, 1000),
                1 => Foe<Boss1>("Boss1", "Enemy", 1.2f, 200, 1500),
                2 => Foe<Boss2>("Boss2", "Enemy", 1.2f, 250, 2000),
                _ => Foe<Boss3>("Boss3", "Enemy", 1.2f, 300, 3000),
            };
            boss.angularSpeed = 3;
            boss.localPropulsingForce = new Vector2(300, 0);
            var gun = boss.gameObject.AddComponent<BasicPrefabSpawner>();
            gun.spawnPoint = Obj("Gun", boss.transform, new Vector3(1.8f, 0)).transform;
            // Boss1 fires every 0.5, Boss0 every 1.5, and Boss2 and Boss3 every 3.
            gun.spawnTime = index == 1 ? 0.5f : index == 0 ? 1.5f : 3;
            gun.randomYMaxOffset = 0.5f;
            gun.spawnVFX = Add<ParticleSystem>("GunFlash", gun.spawnPoint);
            gun.spawnVFXParticleCount = 10;
            // Index 0 builds a new homing bolt and index 1 reuses the shared bolt. Index 2 builds
            // the mega plasma bolt and the remaining index builds the crystal.
            gun.prefab = index switch { 0 => HomingBolt(), 1 => bolt, 2 => MegaPlasmaBoltPrefab(), _ => CrystalPrefab() };
            // Only Boss1 gets the MegaColorBeam: a ParticleDamage of 15 over time whose particles
            // collide only with the Player layer.
            if (index == 1)
            {
                var beam = Add<ParticleDamage>("MegaColorBeam", boss.transform);
                beam.damage = 15;
                beam.overTime = true;
                var col = beam.gameObject.AddComponent<ParticleSystem>().collision;
                col.collidesWith = LayerMask.GetMask("Player");
            }
            return Host.MakePrefab(boss.gameObject);
        }

        static GameObject HomingBolt()
        {
            // Takes the Bolt from the object that BoltPrefab returns (velocity 6, damage 5) and
            // sets the turning speeds the plain bolt leaves unset.
            var b = BoltPrefab("HomingBolt", 0.2f, 6, 5).GetComponent<Bolt>();
            b.angularSpeed = 2;
            b.circlingAngularSpeed = 20;
            return b.gameObject;
        }
    }
}
