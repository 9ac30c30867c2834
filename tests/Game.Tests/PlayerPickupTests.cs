/*
 * Checks the common pickup path for items under or ahead of the player. Pressing Action takes the
 * item and shows its text, and a second press reads on and deactivates it. Meanwhile, the saved
 * counter or inventory slot for that item type changes. One test reloads the room to check that a
 * taken item stays taken, and another covers tooth wheels drawn in from nearby, falling ammo
 * landing and enemy drops. Two theories map each item type to its saved field and amount, or to
 * its inventory slot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class PlayerPickupTests : EngineTest
    {
        static PlayerRig Rig()
        {
            PersistenceRoot();
            var rig = new PlayerRig();
            rig.anim.SetStateInfo("Idle", "Idle");
            return rig;
        }

        /// An item lying under the player, with its pickup text, as a scene places it.
        static ItemIdentity Item(ItemIdentity.ItemType type, string text = "Got it.", bool ahead = false)
        {
            // The item is named after its type and stays inactive until the test wakes it.
            // itemOnGround is true when the item is placed under the player and false when it is
            // ahead.
            var go = Make(type.ToString(), "Item", active: false);
            go.transform.position = ahead ? new Vector3(0, 0, 0.3f) : new Vector3(0, -0.7f, 0);
            go.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.3f);
            go.AddComponent<MeshRenderer>();
            var lines = go.AddComponent<ActivateTextAtLine>();
            lines.theText = new TextAsset(text);
            var item = go.AddComponent<ItemIdentity>();
            item.WhatItem = type;
            item.itemOnGround = !ahead;
            item.myPickUpSound = new AudioClip("pickup", 1f);
            return item;
        }

        [Fact]
        public void PickingUpAmmoAddsItShowsItsTextAndTheItemStaysTakenWhenTheRoomIsReloaded()
        {
            var rig = Rig();
            ItemIdentity ammo = null;
            // The handler runs on every scene load and reassigns ammo each time. After the reload,
            // the later check therefore looks at a fresh copy that the handler itself activated,
            // which must then have been switched off by the saved taken state.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                ammo = Item(ItemIdentity.ItemType.PistolAmmo, "Pistol ammo.");
                ammo.gameObject.SetActive(true);
                // The door sits 0.3 ahead of the player. Once the ammo is gone, the next Action
                // reaches the door, and Stockroom01 is loaded again.
                var door = Make("DoorToStockroom01");
                door.AddComponent<BoxCollider>().size = new Vector3(1, 2, 0.1f);
                door.transform.position = new Vector3(0, 0, 0.3f);
                PlayerInteractionTests.Content(ammo.gameObject);
            };
            SceneManager.LoadScene("Stockroom01");
            Engine.Run(0.3f);
            var data = ProgressManager.instance.data;

            // After only 0.3 seconds the total is already 12 and PickingUp is set. The mesh is
            // hidden and the text shown one second later.
            Press(0.3f);
            Assert.Equal(12, data.martinShots_Total);
            Assert.True(rig.anim.GetBool("PickingUp"));
            Engine.Run(1f);
            Assert.False(ammo.GetComponent<MeshRenderer>().enabled);
            Assert.Equal("Pistol ammo.", rig.text.text);
            Assert.Equal("pickup", rig.ui.GetComponent<AudioSource>().lastOneShot.name);
            Press(0.5f);
            Assert.False(ammo.gameObject.activeSelf);
            Assert.False(rig.anim.GetBool("PickingUp"));
            Assert.False(rig.interact.interactionIsActive);

            Press(2f);
            Assert.Equal("Stockroom01", SceneManager.GetActiveScene().name);
            Assert.False(ammo.gameObject.activeSelf);
            // A further Action after the reload must not add the ammo again, so the total stays at
            // 12.
            Press(2f);
            Assert.Equal(12, data.martinShots_Total);
            Assert.Empty(Debug.exceptions);
        }
    
        [Theory]
        [InlineData(ItemIdentity.ItemType.PistolAmmo, "martinShots_Total", 12)]
        [InlineData(ItemIdentity.ItemType.M1Ammo, "luisBullets_Total", 30)]
        [InlineData(ItemIdentity.ItemType.BobAmmo, "bobShells_Total", 6)]
        [InlineData(ItemIdentity.ItemType.HanzAmmo, "hanzRounds_Total", 8)]
        [InlineData(ItemIdentity.ItemType.BoltAmmo, "sigwardBolts_Total", 8)]
        [InlineData(ItemIdentity.ItemType.HealthPack, "medkitAmount", 1)]
        [InlineData(ItemIdentity.ItemType.toothWheelBag, "currentToothWheels", 15)]
        [InlineData(ItemIdentity.ItemType.ToothWheelBundle, "currentToothWheels", 3, true)]
        [InlineData(ItemIdentity.ItemType.TorsoToothwheels, "currentToothWheels", 4, true)]
        [InlineData(ItemIdentity.ItemType.HealthPack, "medkitAmount", 1, true)]
        public void EachItemAddsItsOwnAmountAndIsGoneOnceItsTextIsRead(ItemIdentity.ItemType type, string field, int amount, bool ahead = false)
        {
            var rig = Rig();
            var item = Item(type, ahead: ahead);
            item.gameObject.SetActive(true);
            Engine.Run(0.3f);
            var data = ProgressManager.instance.data;

            Press(1.5f);
            // The field is read by name through reflection and cast to int, so each row must name
            // a public int field of ProgressData. The expected value is the total after one pickup
            // on the rig's fresh data.
            Assert.Equal(amount, (int)typeof(ProgressData).GetField(field).GetValue(data));
            Assert.Equal("Got it.", rig.text.text);
            Press(0.5f);
            Assert.False(item.gameObject.activeSelf);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void ToothWheelsAreDrawnInAndCountedFallingAmmoLandsAndDropsFitTheWeaponsHeld()
        {
            var rig = Rig();
            var data = ProgressManager.instance.data;
            var wheel = Make("ToothWheel", active: false);
            // The wheel sits 0.5 to the side and 0.6 ahead, off the player. After one second it
            // must still be drawn in and counted as one, then hidden with its take clip played on
            // the PlayerUI source.
            wheel.transform.position = new Vector3(0.5f, 0, 0.6f);
            wheel.AddComponent<SphereCollider>().isTrigger = true;
            var tooth = wheel.AddComponent<ToothWheelItem>();
            tooth.graphics = Make("Graphics", parent: wheel).transform;
            tooth.center = Make("Center", parent: wheel);
            tooth.take = new AudioClip("take", 1f);
            wheel.SetActive(true);

            var waves = Make("WavesGameStarter").AddComponent<EnemyWavesGame>();
            // The wave game is disabled, so its Update never runs and it only holds ammoOnGround,
            // which starts at 1.
            waves.enabled = false;
            waves.ammoOnGround = 1;
            var falling = Make("FallingAmmo", active: false);
            falling.transform.position = new Vector3(5, 3, 5);
            falling.AddComponent<Animator>();
            // Gravity is off, yet the falling ammo's y must read 0 after one second, so it does
            // not land through gravity.
            falling.AddComponent<Rigidbody>().useGravity = false;
            var fall = falling.AddComponent<FallingItem>();
            fall.mesh = Make("Mesh", parent: falling).AddComponent<MeshRenderer>();
            falling.SetActive(true);

            data.slot01Weapon = 1;
            // With slot 1 holding weapon 1, two drops from five prefabs must leave exactly one
            // Ammo object after five seconds, the Ammo0 clone.
            var drop = Make("Enemy").AddComponent<AmmoDrop>();
            drop.ammo = new GameObject[5];
            for (int i = 0; i < 5; i++) drop.ammo[i] = Engine.Prefab("Ammo" + i);
            Frames(1);
            drop.DropAmmo();
            drop.DropAmmo();

            Engine.Run(1f);
            Assert.Equal(1, data.currentToothWheels);
            Assert.False(wheel.activeSelf);
            Assert.Equal("take", rig.ui.GetComponent<AudioSource>().lastOneShot.name);
            Assert.Equal(0f, falling.transform.position.y);
            // Disabling the mesh must bring ammoOnGround to 0 within two frames. Deactivating the
            // mesh object must then deactivate the whole falling item one frame later.
            fall.mesh.enabled = false;
            Frames(2);
            Assert.Equal(0, waves.ammoOnGround);
            fall.mesh.gameObject.SetActive(false);
            Frames(1);
            Assert.False(falling.activeSelf);

            Engine.Run(5f);
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Ammo"));
            Assert.NotNull(GameObject.Find("Ammo0(Clone)"));
            Assert.Empty(Debug.exceptions);
        }
    
        [Theory]
        [InlineData(ItemIdentity.ItemType.PulseMeter, 5, false)]
        [InlineData(ItemIdentity.ItemType.THandle, 9, false)]
        [InlineData(ItemIdentity.ItemType.DollLeg, 11, false)]
        [InlineData(ItemIdentity.ItemType.WoodenBook, 12, false)]
        [InlineData(ItemIdentity.ItemType.RedHat, 6, true)]
        [InlineData(ItemIdentity.ItemType.YellowHat, 7, true)]
        [InlineData(ItemIdentity.ItemType.GreenHat, 8, true)]
        [InlineData(ItemIdentity.ItemType.poseidonDisc, 10, true)]
        [InlineData(ItemIdentity.ItemType.Rope, 13, true)]
        [InlineData(ItemIdentity.ItemType.WarriorDisc, 14, true)]
        [InlineData(ItemIdentity.ItemType.WindingMechanism, 15, true)]
        [InlineData(ItemIdentity.ItemType.Chemical_A, 16, true)]
        [InlineData(ItemIdentity.ItemType.Chemical_C, 17, true)]
        [InlineData(ItemIdentity.ItemType.fishingRod, 24, true)]
        public void EachKeyItemTakesItsOwnInventorySlot(ItemIdentity.ItemType type, int slot, bool ahead)
        {
            var rig = Rig();
            // The inventory carries the RenderTextureSet tag and is disabled, so only its 25
            // inactive slot objects matter.
            var inventory = Make("RenderTextureSet", "RenderTextureSet").AddComponent<InventoryItems>();
            inventory.enabled = false;
            inventory.itemList = new GameObject[25];
            for (int i = 0; i < 25; i++) inventory.itemList[i] = Make("Slot" + i, active: false);
            var item = Item(type, ahead: ahead);
            item.gameObject.SetActive(true);
            Engine.Run(0.3f);

            Press(1.5f);
            // FindAll collects the indices of every active slot from 0 to 24, so the check fails
            // if no slot or more than one slot is active.
            Assert.Equal(new[] { slot }, System.Array.FindAll(System.Linq.Enumerable.Range(0, 25).ToArray(), i => inventory.itemList[i].activeSelf));
            Assert.Equal("Got it.", rig.text.text);
            Press(0.5f);
            Assert.False(item.gameObject.activeSelf);
            Assert.Empty(Debug.exceptions);
        }
    }
}
