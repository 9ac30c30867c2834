/*
 * Tests the key item menu, the UseKeys door paths and the item uses on the shared InventoryScene
 * setup. Each test calls BuildScene first, then adds the menu, tabs, doors or item components it
 * needs. It then drives input and engine time and checks game-object state, ProgressData flags,
 * the text box's current line and the equipment menu's button lock. Doors come from Door inactive
 * and are switched on only after their door component is configured. Most tests end with
 * NoExceptions, so a logged script exception fails them even when every state assertion passes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class InventoryKeyItemTests : InventoryScene
    {
        /// <summary>
        /// Builds an inactive door object at z 0.3 with a 0.4 by 2 by 0.1 box collider and a
        /// two-line text asset. Callers add and configure their door component before activating
        /// it, so that component is already in place when Unity first wakes the object's
        /// components.
        /// </summary>
        GameObject Door(string name)
        {
            var door = Make(name, "Door", active: false);
            door.transform.position = new Vector3(0, 0, 0.3f);
            door.AddComponent<BoxCollider>().size = new Vector3(0.4f, 2f, 0.1f);
            door.AddComponent<ActivateTextAtLine>().theText = new TextAsset("a\nb");
            return door;
        }

        /// <summary>
        /// Opens the menu through Interaction, switches to the keys tab, steps the key ring from
        /// key 2 to key 3 and uses key 3 on a CageKeyDoor set to the space room. The door's name
        /// and unlocked flag, the progress flag and the closed screens are then checked.
        /// </summary>
        [Fact]
        public void TheKeyRingsThirdKeyUnlocksAndRenamesTheCageDoorAhead()
        {
            BuildScene();
            var tabs = AddTabs();
            var menu = AddKeysMenu(0);
            // Assigned before the first frames run, so the tab bar already holds the keys menu
            // when KeysButton is called.
            tabs.keysMenu = menu.gameObject;
            player.AddComponent<UseKeys>();
            var door = Door("CageKeyDoor");
            door.AddComponent<CageKeyDoor>().whatDoor = CageKeyDoor.doorName.spaceRoomDoor;
            door.SetActive(true);
            // Set before Frames(2), so components that wake during those frames see it; the menu
            // then reports keyAmount 2 and shows key02.
            data.puzzle01Done = true;
            Frames(2);

            // Opening the equipment menu and then the keys tab each get engine time before the
            // next step. After that the keys menu must have replaced the equipment screen, with
            // the ring selected.
            interaction.OpenMenu();
            Engine.Run(1f);
            tabs.KeysButton();
            Engine.Run(0.7f);
            NoExceptions();
            Assert.True(menu.gameObject.activeSelf);
            Assert.False(equipmentScreen.activeSelf);
            Assert.Equal(menu.keyRing_Obj, menu.currentSelectedItem);
            Assert.Equal(2, data.keyAmount);
            Assert.True(menu.key02.activeSelf);

            // The first control press acts on the ring. Its animator's state info is then set to
            // Idle3 and Idle, and one frame later key03Title must be showing.
            Input.PressKey(KeyCode.LeftControl);
            Engine.Run(0.5f);
            menu.keyAnim.SetStateInfo("Idle3", "Idle");
            Frames(1);
            Assert.True(menu.key03Title.activeSelf);
            // The second control press uses key 3 on the door.
            Input.PressKey(KeyCode.LeftControl);
            Engine.Run(1.5f);

            NoExceptions();
            // Success renames the door, marks the door and the progress data unlocked, closes both
            // screens and releases the button lock.
            Assert.Equal("DoorToSpaceRoom", door.name);
            Assert.True(door.GetComponent<CageKeyDoor>().unlocked);
            Assert.True(data.spaceRoomDoorUnlocked);
            Assert.False(menu.gameObject.activeSelf);
            Assert.False(equipmentScreen.activeSelf);
            Assert.False(equipmentMenu.buttonLock);
        }
    
        [Fact]
        public void AnItemPickedFromTheRowIsUsedAndTheMenuCloses()
        {
            BuildScene();
            var tabs = AddTabs();
            var menu = AddKeysMenu(0, 1);
            tabs.keysMenu = menu.gameObject;
            var orb = menu.itemList.itemsTotal[1].AddComponent<Item_GlassOrb>();
            orb.keyMenuScreen = menu.gameObject;
            Inspector.Wire(orb, props);
            player.AddComponent<UseKeys>();
            var textBox = player.GetComponentInChildren<TextBoxManager>();
            Frames(2);
            interaction.OpenMenu();
            Engine.Run(1f);
            tabs.KeysButton();
            Engine.Run(0.7f);
            // The ring is selected first, so the row reports that it is at its left end.
            Assert.True(menu.leftEnd);

            // The axis is held for one frame and released before the wait, which gives a single
            // step from the ring to the orb. With only slots 0 and 1 held, the orb is also the
            // right end.
            Input.SetAxis("Horizontal", 1f);
            Frames(1);
            Input.SetAxis("Horizontal", 0f);
            Engine.Run(0.5f);
            Assert.Equal(orb.gameObject, menu.currentSelectedItem);
            Assert.True(menu.rightEnd);
            Assert.True(orb.selected);
            Assert.True(orb.myTitle.activeSelf);

            Input.PressKey(KeyCode.LeftControl);
            Engine.Run(1.5f);
            NoExceptions();
            Assert.False(menu.gameObject.activeSelf);
            Assert.True(textBox.isActive);
            Assert.Equal(692, textBox.currentLine);
            Assert.Equal(693, textBox.endAtLine);
            // Using the orb leaves the orb's own object active.
            Assert.True(orb.gameObject.activeSelf);
            Assert.False(equipmentMenu.buttonLock);
        }

        [Fact]
        public void AKeyUsedOnAnotherDoorOrOnNothingOrTwiceGetsItsRefusalLine()
        {
            BuildScene();
            var keys = player.AddComponent<UseKeys>();
            var textBox = player.GetComponentInChildren<TextBoxManager>();
            Frames(1);

            keys.UnlockCageKeyDoor();
            Assert.Equal(32, textBox.currentLine);

            var other = Door("DoorToKitchen");
            other.SetActive(true);
            keys.UnlockCageKeyDoor();
            Assert.Equal(71, textBox.currentLine);
            Object.DestroyImmediate(other);

            var door = Door("CageKeyDoor");
            door.AddComponent<CageKeyDoor>().whatDoor = CageKeyDoor.doorName.boxesRoomDoor;
            door.SetActive(true);
            keys.UnlockCageKeyDoor();
            Assert.Equal(30, textBox.currentLine);
            Assert.True(data.boxesRoomDoorUnlocked);
            Assert.Equal("DoorToBoxesRoom", door.name);
            door.name = "CageKeyDoor";
            keys.UnlockCageKeyDoor();
            Assert.Equal(32, textBox.currentLine);
            Assert.False(equipmentMenu.canOpenMenu);
            NoExceptions();
        }

        /// <summary>
        /// Runs EmblemBugFixer.Check against a 24-slot KeyItemList with boss02Defeated set and
        /// three scene progress entries. Slots 10 and 14 must come back on every check until the
        /// UpperHeaven entry's third item flag is set.
        /// </summary>
        [Fact]
        public void EveryLoadRestoresTheMissingEmblemsAtTheUpperHeavenEntry()
        {
            BuildScene();
            var list = playerUI.AddComponent<KeyItemList>();
            list.itemsTotal = new GameObject[24];
            // Every slot starts inactive, so only slots that Check switches on are active.
            for (int i = 0; i < 24; i++) list.itemsTotal[i] = Make("Item" + i, parent: props, active: false);
            var fixer = playerUI.AddComponent<EmblemBugFixer>();
            data.boss02Defeated = true;
            data.sceneProgressKeys = new[] { "Stockroom01", "UpperHeaven", "Library" };
            data.sceneProgressValues = new[] { new SceneProgress { items = new bool[3] }, new SceneProgress { items = new bool[3] }, new SceneProgress { items = new[] { false, false, true } } };

            fixer.Check();
            Assert.True(list.itemsTotal[10].activeSelf);
            Assert.True(list.itemsTotal[14].activeSelf);

            // Both slots are switched off and checked again to show that Check restores them on
            // each call, not just the first.
            list.itemsTotal[10].SetActive(false);
            list.itemsTotal[14].SetActive(false);
            fixer.Check();
            Assert.True(list.itemsTotal[10].activeSelf);
            Assert.True(list.itemsTotal[14].activeSelf);

            // Index 1 of the progress keys is UpperHeaven; once its third item is set, Check
            // leaves slot 14 off while slot 10 is unaffected.
            list.itemsTotal[14].SetActive(false);
            data.sceneProgressValues[1].items[2] = true;
            fixer.Check();
            Assert.False(list.itemsTotal[14].activeSelf);
        }
    
        /// <summary>
        /// Each row gives the ring key number, the starting door name, the door component type and
        /// the name the door must have once unlocked.
        /// </summary>
        [Theory]
        [InlineData(1, "DoorToLounge01", typeof(Stockroom01Door), "DoorToLounge01")]
        [InlineData(2, "DoorToMasterBedroom01", typeof(MasterBedroom01Door), "DoorToMasterBedroom01")]
        [InlineData(3, "CageKeyDoor", typeof(CageKeyDoor), "DoorToSpaceRoom")]
        [InlineData(4, "EyeKeyDoor", typeof(EyeKeyDoor), "DoorToLibrary")]
        [InlineData(5, "FishKeyDoor", typeof(FishKeyDoor), "GateToSanctum")]
        [InlineData(6, "TreeKeyDoor", typeof(TreeKeyDoor), "DoorToGardenEnterance")]
        [InlineData(7, "AppleKeyDoor", typeof(AppleKeyDoor), "DoorToGardenPart02")]
        [InlineData(8, "RightHandKeyDoor", typeof(RightHandKeyDoor), "DoorToArchive")]
        public void EachKeyOfTheRingUnlocksItsOwnDoor(int key, string doorName, System.Type doorType, string renamed)
        {
            BuildScene();
            player.AddComponent<UseKeys>();
            var door = Door(doorName);
            var component = door.AddComponent(doorType);
            door.SetActive(true);
            Frames(2);

            // The method name is built from the key number and invoked by reflection; for example,
            // key 3 calls UseKey03, which must open the CageKeyDoor.
            typeof(Interaction).GetMethod("UseKey0" + key).Invoke(interaction, null);
            Engine.Run(1.2f);
            Assert.True((bool)doorType.GetField("unlocked").GetValue(component));
            Assert.Equal(renamed, door.name);
            Assert.Equal(30, player.GetComponentInChildren<TextBoxManager>().currentLine);
            Assert.False(equipmentMenu.buttonLock);
            NoExceptions();
        }
    
        [Theory]
        [InlineData(typeof(Item_LetterBlocks), 76)]
        [InlineData(typeof(Item_PulseMeter), 76)]
        [InlineData(typeof(Item_ClockPointers), 76)]
        [InlineData(typeof(Item_RedHat), 76)]
        [InlineData(typeof(Item_YellowHat), 76)]
        [InlineData(typeof(Item_GreenHat), 76)]
        [InlineData(typeof(Item_THandle), 76)]
        [InlineData(typeof(Item_PoseidonDisc), 76)]
        [InlineData(typeof(Item_WarriorDisc), 76)]
        [InlineData(typeof(Item_DollLeg), 76)]
        [InlineData(typeof(Item_WoodenBook), 438)]
        [InlineData(typeof(Item_Rope), 557)]
        [InlineData(typeof(Item_Chemical), 616)]
        [InlineData(typeof(Item_WindingMechanism), 618)]
        [InlineData(typeof(Item_Bomb), 621)]
        [InlineData(typeof(Item_DevilCoin), 76)]
        [InlineData(typeof(Item_TeethClamp), 76)]
        [InlineData(typeof(Item_FishingRod), 76)]
        [InlineData(typeof(Item_Photo), 226)]
        [InlineData(typeof(Item_FlareSignal), 228)]
        public void EachItemUsedWithNothingAheadClosesTheMenuAndSaysItsLine(System.Type itemType, int line)
        {
            BuildScene();
            var menu = AddKeysMenu(0, 1);
            // The cast to KeyItemFunction gives one path to keyMenuScreen and UseItem for every
            // item type in the rows.
            var item = (KeyItemFunction)menu.itemList.itemsTotal[1].AddComponent(itemType);
            item.keyMenuScreen = menu.gameObject;
            Inspector.Wire(item, props);
            player.AddComponent<UseKeys>();
            // The menu is activated directly and UseItem is called directly, so no tab or input
            // path is involved.
            menu.gameObject.SetActive(true);
            Frames(2);

            item.UseItem();
            Engine.Run(2.5f);
            Assert.False(menu.gameObject.activeSelf);
            Assert.Equal(line, player.GetComponentInChildren<TextBoxManager>().currentLine);
            Assert.False(equipmentMenu.buttonLock);
            NoExceptions();
        }
    
        /// <summary>
        /// Slot 1 holds an Item_Cherub and slot 2 an Item_IronThorns. The cherub's prefab clone
        /// must appear at cherubPosition, the weapon in hand must be hidden and inventory slot 26
        /// switched off. The thorns' spawner clone must appear 0.754 below the player, and
        /// inventory slot 25 must be switched off.
        /// </summary>
        [Fact]
        public void TheSummoningItemsHolsterTheWeaponSpawnTheirHelperAndAreUsedUp()
        {
            BuildScene();
            var menu = AddKeysMenu(0, 1, 2);
            var cherub = menu.itemList.itemsTotal[1].AddComponent<Item_Cherub>();
            var thorns = menu.itemList.itemsTotal[2].AddComponent<Item_IronThorns>();
            foreach (var item in new KeyItemFunction[] { cherub, thorns }) { item.keyMenuScreen = menu.gameObject; Inspector.Wire(item, props); }
            var keys = player.AddComponent<UseKeys>();
            keys.cherubPrefab = Make("CherubMinion", parent: props);
            keys.ironThornsSpawner = Make("IronThornSpawner", parent: props);
            keys.cherubPosition = Make("CherubPosition", parent: props).transform;
            keys.cherubPosition.position = new Vector3(1, 2, 3);
            // An object under the player with the WeaponSlot1 second argument serves as the weapon
            // in hand.
            var weaponInHand = Make("Pistol", "WeaponSlot1", player);
            var inventory = renderSet.GetComponent<InventoryItems>().itemList;
            menu.gameObject.SetActive(true);
            Frames(2);

            cherub.UseItem();
            Engine.Run(1.5f);
            // Unity names instantiated copies with a (Clone) suffix, so the spawned objects are
            // found by that name.
            var spawned = GameObject.Find("CherubMinion(Clone)");
            Assert.NotNull(spawned);
            Assert.Equal(new Vector3(1, 2, 3), spawned.transform.position);
            Assert.False(weaponInHand.activeSelf);
            Assert.False(inventory[26].activeSelf);
            Assert.False(menu.gameObject.activeSelf);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);

            // Unholstering between the two uses brings the weapon back, so the thorns are used
            // with a weapon drawn.
            player.GetComponent<WeaponControl>().WeaponUnholster();
            Assert.True(weaponInHand.activeSelf);
            menu.gameObject.SetActive(true);
            // With the player at y 1, the spawner must sit at 1 - 0.754 = 0.246, compared to 3
            // decimal places.
            player.transform.position = new Vector3(0, 1, 0);
            Frames(1);
            thorns.UseItem();
            Engine.Run(1.5f);
            Assert.Equal(1f - 0.754f, GameObject.Find("IronThornSpawner(Clone)").transform.position.y, 3);
            Assert.False(inventory[25].activeSelf);
            Assert.False(equipmentMenu.buttonLock);
            NoExceptions();
        }
    
        /// <summary>
        /// Uses one of two held medkits. The count must drop to 1 and medkitsUsed rise to 1, the
        /// Heal flag must be set, the weapon hidden and the healing sound played. The button lock
        /// must hold through the heal and be released after a further Engine.Run(3f).
        /// </summary>
        [Fact]
        public void AMedkitHealsWithTheGunsPutAwayAndIsCountedOff()
        {
            BuildScene();
            var menu = AddKeysMenu(0, 1);
            var medkit = menu.itemList.itemsTotal[1].AddComponent<Item_Medkit>();
            medkit.gameObject.AddComponent<Animator>();
            medkit.keyMenuScreen = menu.gameObject;
            Inspector.Wire(medkit, props);
            player.AddComponent<AudioSource>();
            // Before use, the model gets a Body skinned mesh and Interaction gets wired
            // AlisaAnimationEvents.
            Make("Body", parent: alisa).AddComponent<SkinnedMeshRenderer>();
            interaction.animEvents = Inspector.Wire(alisa.AddComponent<AlisaAnimationEvents>(), props);
            var weapons = player.GetComponent<WeaponControl>();
            var weaponInHand = weapons.weaponSlot1;
            // The wired slot 1 weapon is given the same WeaponSlot1 tag that the summoning test
            // gives its weapon in hand.
            weaponInHand.tag = "WeaponSlot1";
            data.medkitAmount = 2;
            menu.gameObject.SetActive(true);
            Frames(2);

            medkit.UseItem();
            Engine.Run(2.3f);
            Assert.Equal(1, data.medkitAmount);
            Assert.Equal(1, data.medkitsUsed);
            Assert.True(anim.GetBool("Heal"));
            Assert.False(weaponInHand.activeSelf);
            Assert.Equal(interaction.healingSound, player.GetComponent<AudioSource>().lastOneShot);
            Assert.False(menu.gameObject.activeSelf);
            Assert.True(equipmentMenu.buttonLock);
            Engine.Run(3f);
            Assert.False(equipmentMenu.buttonLock);
            Assert.True(equipmentMenu.canOpenMenu);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            NoExceptions();
        }
    }
}
