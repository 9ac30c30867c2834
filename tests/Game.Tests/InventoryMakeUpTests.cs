using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class InventoryMakeUpTests : InventoryScene
    {
        [Fact]
        public void TheDialogueCueOpensTheMakeUpMenuWhereTheChosenLookIsWorn()
        {
            BuildScene();
            var buttons = AddEquipmentButtons();
            playerUI.AddComponent<ClosetButtonsSorting>().enabled = false;
            var menu = AddMakeUpMenu(6, Make("StatsScreen", parent: props, active: false));
            buttons.makeupMenu = menu;
            var cue = menu.GetComponent<ActivateTextAtLine>();
            cue.startLine = cue.endLine = 683;
            var playerMesh = player.GetComponentInChildren<SkinnedMeshRenderer>();
            var mainCamera = Camera.main.gameObject;
            Frames(2);

            menu.OpenMenu();
            Engine.Run(2f);
            Assert.True(menu.GetComponent<Canvas>().enabled);
            Assert.False(mainCamera.activeSelf);
            Assert.True(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);

            Input.SetAxis("Horizontal", 1f);
            Frames(1);
            Input.SetAxis("Horizontal", 0f);
            Frames(1);
            // Starting from slot 0, one step right and one step down end on slot 4, titled Look 4.
            Input.SetAxis("Vertical", -1f);
            Frames(1);
            Input.SetAxis("Vertical", 0f);
            Frames(1);
            Assert.Equal(4, menu.slotSelected);
            Assert.Equal("Look 4", menu.title.text);

            Input.PressKey(KeyCode.LeftControl);
            Frames(1);
            Assert.Equal(4, data.currectMakeUp);
            Assert.Equal(menu.costumeMeshes[4], playerMesh.sharedMesh);
            Assert.Equal(menu.costumeMats[4], playerMesh.sharedMaterial);
            // ghostChain01 is checked one frame after the mesh and material swap.
            Frames(1);
            Assert.True(menu.ghostChain01.activeSelf);

            Input.PressKey(KeyCode.Backspace);
            Engine.Run(2f);
            Assert.True(mainCamera.activeSelf);
            Assert.False(menu.GetComponent<Canvas>().enabled);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            Assert.Equal(0, menu.slotSelected);
            Assert.Equal(4, data.currectMakeUp);
            NoExceptions();
        }
    }
}
