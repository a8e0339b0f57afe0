// The Graveyard's props, each reacting to a shot or a punch as its script says, and the fire and
// spark effects that bullets, barrels, streetlights and the lich's beams set on what they hit.
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Places the Graveyard's props at fixed positions and builds the flames and sparks prefabs
    /// they and other scripts use.
    /// </summary>
    static class Props
    {
        public static void Build()
        {
            // Two barrels 1.5 apart on x, each with its own Flames prefab.
            Barrel(new Vector3(-8f, 0f, -6f));
            Barrel(new Vector3(-9.5f, 0f, -6f));

            // The car is the only non-kinematic prop here, so physics moves its 1000-mass body.
            GameObject car = Prop("Car", new Vector3(12f, 0f, -8f), new Vector3(2f, 1.5f, 4f), false);
            car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            car.GetComponent<Rigidbody>().mass = 1000f;
            var exploder = car.AddComponent<CarExploder>();
            exploder.health = 150f;
            exploder.explosionDamage = 150f;
            car.AddComponent<Vehiclemove>();   // a punch sets it driving

            GameObject wreck = Prop("CarProp", new Vector3(14f, 0f, 6f), new Vector3(2f, 1.5f, 4f));
            var carProp = wreck.AddComponent<CarProp>();
            carProp.health = 100f;
            carProp.explosionDamage = 100f;
            // Intact and destroyed states are children of the wreck; only the intact one is active
            // at the start.
            carProp.initialState = Ui.Node("Intact", wreck.transform);
            carProp.destroyedState = Ui.Node("Destroyed", wreck.transform);
            carProp.destroyedState.SetActive(false);
            // Flames builds a new prefab on each call, so no two props share one.
            carProp.flames = Flames();
            carProp.smoke = Level.Prefab("CarSmoke", typeof(ParticleSystem));

            GameObject transformer = Prop("Transformer", new Vector3(-14f, 0f, 10f), new Vector3(1f, 1f, 1f));
            var load = transformer.AddComponent<ObjectExplodeEnable>();
            load.health = 100f;
            load.flashOutline = false;   // it is put away in the same hit that kills it
            load.brokenVersion = Ui.Node("TransformerBroken", transformer.transform);
            load.brokenVersion.SetActive(false);
            GameObject pylon = Prop("Pylon", new Vector3(-14f, 0f, 8f), new Vector3(0.5f, 6f, 0.5f));
            var pylonExploder = pylon.AddComponent<PylonExploder>();
            pylonExploder.health = 60f;
            // The pylon is handed the transformer's ObjectExplodeEnable.
            pylonExploder.exploderObject = load;
            // Two kinematic arm colliders, 1.5 long, sit at x = -1 and x = 1, 5.5 up the 6-high
            // pylon.
            foreach (float side in new[] { -1f, 1f })
            {
                GameObject arm = Ui.Node("Arm", pylon.transform, typeof(Rigidbody));
                arm.transform.localPosition = new Vector3(side, 5.5f, 0f);
                arm.GetComponent<Rigidbody>().isKinematic = true;
                arm.AddComponent<BoxCollider>().size = new Vector3(1.5f, 0.2f, 0.2f);
            }

            GameObject door = Prop("Door", new Vector3(8f, 0f, 12f), new Vector3(1.2f, 2f, 0.2f));
            door.GetComponent<AudioSource>().clip = new AudioClip("door_creak", 1f);
            door.AddComponent<Door>().health = 40f;

            GameObject switchBox = Prop("Switch", new Vector3(-6f, 0f, 14f), new Vector3(0.4f, 1.2f, 0.3f));
            var lever = switchBox.AddComponent<Switch>();
            lever.health = 1000f;
            // The lever's activateObject is a hidden GateLight at the root. Its destroyObject is
            // the Gate prop two units behind it.
            lever.activateObject = new GameObject("GateLight", typeof(Light));
            lever.activateObject.SetActive(false);
            lever.destroyObject = Prop("Gate", new Vector3(-6f, 0f, 16f), new Vector3(3f, 2f, 0.3f));

            GameObject light = Prop("Streetlight", new Vector3(-10f, 0f, 2f), new Vector3(0.3f, 5f, 0.3f));
            light.GetComponent<AudioSource>().clip = new AudioClip("electric_hum", 2f);
            // The hum's source starts disabled.
            light.GetComponent<AudioSource>().enabled = false;
            light.AddComponent<NavMeshObstacle>();
            Ui.Node("Smoke", light.transform, typeof(ParticleSystem));
            var streetlight = light.AddComponent<Streetlight>();
            streetlight.health = 50f;
            streetlight.zapSpot = Ui.Node("ZapSpot", light.transform).transform;
            // ZapSpot sits 1 up and 1.5 forward in the streetlight's local space.
            streetlight.zapSpot.localPosition = new Vector3(0f, 1f, 1.5f);
            streetlight.electricField = Sparks();

            GameObject hydrant = Prop("FireHydrant", new Vector3(6f, 0f, -4f), new Vector3(0.4f, 0.8f, 0.4f));
            var water = hydrant.AddComponent<Firehydrant>();
            water.health = 30f;
            water.effects = Ui.Node("Water", hydrant.transform, typeof(ParticleSystem)).transform;
            // The water effect starts hidden.
            water.effects.gameObject.SetActive(false);

            // The sign's pivot is 3 up, so its collider spans y 3 to 4.
            GameObject sign = Prop("FallingSign", new Vector3(10f, 3f, 2f), new Vector3(2f, 1f, 0.2f));
            sign.AddComponent<NavMeshObstacle>();
            sign.AddComponent<FallingThing>().health = 30f;

            var field = new GameObject("ForceField").AddComponent<Forcefieldscript>();
            field.transform.position = new Vector3(0f, 0f, -25f);
            field.doors = new GameObject[7];
            for (int i = 0; i < field.doors.Length; i++)
            {
                field.doors[i] = Ui.Node("FieldDoor" + i, field.transform);
                // Doors at x = i*2 - 6 run from -6 to 6 in steps of 2. Each is 2 wide, so together
                // they span -7 to 7 with no gaps.
                field.doors[i].transform.localPosition = new Vector3(i * 2f - 6f, 0f, 0f);
                var wall = field.doors[i].AddComponent<BoxCollider>();
                // The centre is raised 1, so each 2-high wall stands on the field's origin.
                wall.center = new Vector3(0f, 1f, 0f);
                wall.size = new Vector3(2f, 2f, 0.2f);
            }

            GameObject heli = Prop("Helicopter", new Vector3(25f, 0f, 25f), new Vector3(3f, 3f, 10f));
            var apache = heli.AddComponent<Helicopter_ApacheController>();
            apache.health = 300f;
            apache.bladeSpinSpeed = 720;
            apache.blades = Ui.Node("Blades", heli.transform);
            apache.rightSupport = Ui.Node("RightSupport", heli.transform);
            apache.leftSupport = Ui.Node("LeftSupport", heli.transform);
        }

        static void Barrel(Vector3 at)
        {
            GameObject barrel = Prop("ExplosiveBarrel", at, new Vector3(1f, 1.5f, 1f));
            var explode = barrel.AddComponent<BarrelExplode>();
            explode.damage = 100f;
            explode.barrelDestroyed = new AudioClip("barrel_destroyed", 1f);
            explode.flames = Flames();
        }

        /// <summary>A prop standing on the ground: a box collider of that size, a body (kinematic unless said), a sound source.</summary>
        static GameObject Prop(string name, Vector3 at, Vector3 size, bool kinematic = true)
        {
            var prop = new GameObject(name, typeof(Rigidbody), typeof(AudioSource));
            prop.transform.position = at;
            prop.GetComponent<Rigidbody>().isKinematic = kinematic;
            var box = prop.AddComponent<BoxCollider>();
            // The box is centred at half the height so its base sits at the given point; e.g. the
            // 6-high pylon has its centre at 3 and spans 0 to 6.
            box.center = new Vector3(0f, size.y / 2f, 0f);
            box.size = size;
            return prop;
        }

        /// <summary>Flames that burn the Entity they are put on and spread to enemies they touch.</summary>
        public static GameObject Flames()
        {
            GameObject prefab = Level.Prefab("Flames", typeof(ParticleSystem));
            // A trigger collider, so the flames pass through what they touch.
            prefab.AddComponent<SphereCollider>().isTrigger = true;
            var fire = prefab.AddComponent<Firedamage>();
            fire.fireDam = 5;
            fire.fireFreq = 0.5f;
            // Firedamage's flames field points back at the prefab itself.
            fire.flames = prefab;
            return prefab;
        }

        /// <summary>Sparks that stun and hurt the enemies they touch, and keep hurting the one they are put on.</summary>
        public static GameObject Sparks()
        {
            GameObject prefab = Level.Prefab("Sparks", typeof(ParticleSystem), typeof(AudioSource));
            Level.Trigger(prefab, 2f);
            // Lightningdamage's sparks field points back at the prefab itself.
            prefab.AddComponent<Lightningdamage>().sparks = prefab;
            return prefab;
        }
    }
}
