/*
 * Covers pickups whose effects go beyond a counter: a key-list entry, holstered weapons shown, a
 * weapon placed in the free slot, a dress unlock, and a placed trap taken back. It also covers a
 * crossbow bolt recovered from a body and the dual pistols alternating hands. The first class
 * builds a PlayerRig whose beforeWake callback adds inactive holsters and 24 inactive key entries
 * before any script wakes. In that class, Item places a pickup and Take walks through the presses
 * that consume it. The second class uses WeaponTestBase helpers plus Gun, which gives each gun an
 * ejector with its own shell prefab.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// The pickups that go on to the key item list, the weapon holsters and the Trap tag.
    public class PlayerPickupMoreTests : EngineTest
    {
        PlayerRig rig;
        KeyItemList keyItems;
        /// <summary>
        /// A property rather than a stored reference, so each read goes through the current
        /// ProgressManager instance.
        /// </summary>
        ProgressData data => ProgressManager.instance.data;

        void Build()
        {
            PersistenceRoot();
            rig = new PlayerRig(r =>
            {
                var w = r.weapon;
                // Each holster is a named, inactive child of the player root, so a test sees it
                // shown when its activeSelf turns true.
                GameObject H(string name) => Make(name, parent: r.root, active: false);
                w.holsteredPPK = H("PPK"); w.holsteredM1 = H("M1"); w.holsteredSaber = H("Saber"); w.saberHolster = H("SaberHolster");
                w.holsteredBlunderbuss = H("Blunderbuss"); w.holsteredRevolver = H("Revolver"); w.holsteredShotgun = H("Shotgun");
                w.holsteredCrossbow = H("Crossbow"); w.holsteredQuiver = H("Quiver"); w.holsteredRifle = H("Rifle");
                w.holsteredTrap = H("Trap"); w.holsteredDualPistols = H("DualPistols"); w.holsteredSwordShield = H("SwordShield");
                w.holsteredHammer = H("Hammer");
                keyItems = r.ui.AddComponent<KeyItemList>();
                // The list gets 24 inactive entries; the LetterBlock test expects entry 3 to be
                // switched on.
                keyItems.itemsTotal = new GameObject[24];
                for (int i = 0; i < 24; i++) keyItems.itemsTotal[i] = Make("Key" + i, parent: r.ui, active: false);
            });
            rig.anim.SetStateInfo("Idle", "Idle");
        }

        /// A pickup as the scene places it: ahead of the player, or under her; its mesh on a child.
        static ItemIdentity Item(ItemIdentity.ItemType type, string name, string tag = "Item", bool ahead = true)
        {
            // The pickup is created inactive so every component is attached before it wakes, and
            // Take activates it. Ahead places it 0.3 in front of the origin; otherwise it sits 0.7
            // below.
            var go = Make(name, tag, active: false);
            go.transform.position = ahead ? new Vector3(0, 0, 0.3f) : new Vector3(0, -0.7f, 0);
            go.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.3f);
            // The text is the name plus " taken.", which Take compares with the text on screen.
            go.AddComponent<ActivateTextAtLine>().theText = new TextAsset(name + " taken.");
            var item = go.AddComponent<ItemIdentity>();
            item.WhatItem = type;
            item.myPickUpSound = new AudioClip("pickup", 1f);
            return item;
        }

        /// Takes the item: Action, the text shown, Action again to read on; the item is gone.
        void Take(ItemIdentity item)
        {
            item.gameObject.SetActive(true);
            // One frame lets the woken item settle. The first press runs 1.5 seconds, enough for
            // the pickup to finish and the text to appear; the second runs half a second.
            Frames(1);
            Press(1.5f);
            Assert.Equal(item.name + " taken.", rig.text.text);
            Press(0.5f);
            Assert.False(item.gameObject.activeSelf);
            Assert.False(rig.interact.interactionIsActive);
        }

        [Fact]
        public void TheLetterBlockCrossbowAndStraightJacketAheadGoToTheKeyListTheFreeSlotAndTheWardrobe()
        {
            Build();
            // With slot 1 already holding weapon 1, the crossbow is expected to go into slot 2 as
            // weapon 7 and leave slot 1 unchanged.
            data.slot01Weapon = 1;
            Engine.Run(0.3f);

            var block = Item(ItemIdentity.ItemType.LetterBlock, "LetterBlock");
            // The mesh sits on a child, and its renderer must be disabled after the take, not only
            // the item's own object.
            var blockMesh = Make("Mesh", parent: block.gameObject).AddComponent<MeshRenderer>();
            Take(block);
            Assert.Equal(1, data.letterBlockCount);
            Assert.True(keyItems.itemsTotal[3].activeSelf);
            Assert.False(blockMesh.enabled);

            var crossbow = Item(ItemIdentity.ItemType.Crossbow, "CrossbowItem");
            // The crossbow's own quiver and crossbow children must be hidden after the take, while
            // the matching holstered objects on the player are shown.
            var parts = new[] { Make("Quiver", parent: crossbow.gameObject), Make("Crossbow", parent: crossbow.gameObject) };
            Take(crossbow);
            Assert.True(data.crossbowFound && data.treasureTaken);
            Assert.Equal((1, 7), (data.slot01Weapon, data.slot02Weapon));
            // Taking the crossbow also sets the bolt total to 5 and marks the treasure taken.
            Assert.Equal(5, data.sigwardBolts_Total);
            Assert.True(rig.weapon.holsteredCrossbow.activeSelf && rig.weapon.holsteredQuiver.activeSelf);
            Assert.False(parts[0].activeSelf || parts[1].activeSelf);

            var jacket = Item(ItemIdentity.ItemType.StraightJacket, "StraightJacket");
            Take(jacket);
            Assert.True(data.straightJacketUnlocked);
            // Taking the jacket must set slot03Dress to 12 and leave the game unpaused after the
            // text is read.
            Assert.Equal(12, data.slot03Dress);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void APlacedTrapUnderThePlayerIsTakenBackAsOneMoreTrapAndOneLessSpent()
        {
            Build();
            // Starting from no traps and two spent, taking one back must give one of each.
            data.traps_total = 0;
            data.trapsSpent = 2;
            Engine.Run(0.3f);
            // The trap has ItemType.None, the Trap tag and lies under the player, yet the trap
            // counts must still change and PickingUp must end false.
            var trap = Item(ItemIdentity.ItemType.None, "Trap", "Trap", ahead: false);
            // Its model is a SkinnedMeshRenderer on a child, and it must be disabled after the
            // take.
            var mesh = Make("TrapModel", parent: trap.gameObject).AddComponent<SkinnedMeshRenderer>();

            Take(trap);
            Assert.Equal((1, 1), (data.traps_total, data.trapsSpent));
            Assert.False(mesh.enabled);
            Assert.False(rig.anim.GetBool("PickingUp"));
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            Assert.Empty(Debug.exceptions);
        }
    }

    /// The crossbow bolt taken back from a kill, and the dual pistols' hands.
    public class PlayerPickupMoreWeaponTests : WeaponTestBase
    {
        /// <summary>
        /// Each gun sits one unit up and half a unit ahead of its slot. Its shell prefab is named
        /// after the gun, so a "&lt;name&gt;Shell(Clone)" object shows which gun ejected.
        /// </summary>
        static GameObject Gun(GameObject slot, string name)
        {
            var gun = Make(name, parent: slot);
            gun.transform.localPosition = new Vector3(0, 1, 0.5f);
            gun.AddComponent<AudioSource>();
            gun.AddComponent<BulletEject>().ejectPoint = gun.transform;
            gun.GetComponent<BulletEject>().bulletPrefab = Engine.Prefab(name + "Shell");
            return gun;
        }

        [Fact]
        public void ABoltThatKilledIsTakenBackWhenThePlayerComesNearTheBody()
        {
            BuildPlayer(7, 0);
            Crossbow(Gun(slot1, "Crossbow")).pickupSound = new AudioClip("boltPickup", 0.5f);
            // One bolt is loaded and none is in reserve, so the recovered bolt is the only way the
            // total can reach 1.
            data.crossbow_CurrentAmmo = 1;
            data.sigwardBolts_Total = 0;
            var enemy = Enemy(health: 30f);
            Frames(2);

            AimAndFire();
            Input.SetKey(settings.keys["Aim"], false);
            anim.SetStateInfo("Idle", "Idle");
            Engine.Run(1f);
            // After one second the bolt must have killed the 30-health enemy and be stuck under an
            // object named Bone.
            Assert.True(enemy.enemyHealth <= 0);
            var stuck = GameObject.Find("Bolt(Clone)");
            Assert.Equal("Bone", stuck.transform.parent.name);
            // Two more seconds with the player standing where it is leave the bolt in place and
            // the total at 0, so time alone does not recover it.
            Engine.Run(2f);
            Assert.True(stuck.activeSelf);
            Assert.Equal(0, data.sigwardBolts_Total);

            // Moving the player to z 4.1 brings it near the body. Within half a second the bolt
            // must be hidden, the total must rise to 1, and the pickup clip must play on the
            // PlayerUI source.
            player.transform.position = new Vector3(0, 1, 4.1f);
            Engine.Run(0.5f);
            Assert.False(stuck.activeSelf);
            Assert.Equal(1, data.sigwardBolts_Total);
            Assert.Equal("boltPickup", GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>().lastOneShot.name);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheDualPistolsFireFromEachHandInTurn()
        {
            BuildPlayer(10, 0);
            var right = Gun(slot1, "RightPistol");
            var left = Gun(slot1, "LeftPistol");
            // The component sits on the right gun with that gun's AudioSource, and otherGun points
            // at the left one.
            var pistols = right.AddComponent<DualPistols>();
            pistols.shotSource = right.GetComponent<AudioSource>();
            pistols.otherGun = left;
            pistols.muzzleFlash01 = Particles(right, "Flash1");
            pistols.muzzleFlash02 = Particles(left, "Flash2");
            data.dualPistols_CurrentAmmo = 16;
            var enemy = Enemy(health: 100f);
            Frames(2);

            AimAndFire();
            // The flash counts go from (1,0) to (1,1) to (2,1), so the shots alternate right,
            // left, right. MeleeAttack reads 1 after the left-hand shot and 0 after each
            // right-hand one.
            Assert.Equal((1, 0, 0), (pistols.muzzleFlash01.emittedCount, pistols.muzzleFlash02.emittedCount, anim.GetInteger("MeleeAttack")));
            Engine.Run(0.4f);
            Input.PressKey(settings.keys["Action"]);
            Frames(1);
            Assert.Equal((1, 1, 1), (pistols.muzzleFlash01.emittedCount, pistols.muzzleFlash02.emittedCount, anim.GetInteger("MeleeAttack")));
            Engine.Run(0.4f);
            Input.PressKey(settings.keys["Action"]);
            Frames(1);
            Assert.Equal((2, 1, 0), (pistols.muzzleFlash01.emittedCount, pistols.muzzleFlash02.emittedCount, anim.GetInteger("MeleeAttack")));
            // A left-pistol shell shows that the left gun ejects on its own turn.
            Assert.NotNull(GameObject.Find("LeftPistolShell(Clone)"));
            // Three shots take 16 down to 13. Health goes from 100 to 61, a loss of 39, which is
            // 13 damage per shot.
            Assert.Equal(13, data.dualPistols_CurrentAmmo);
            Assert.Equal(61f, enemy.enemyHealth);
            Assert.Empty(Debug.exceptions);
        }
    }
}
