/*
 * Checks the pier leg quest. BuildPier places the quest's trigger five units behind the player and
 * a shop collider just ahead, and sets whether the player holds the leg (item 11). Walking onto
 * the trigger plays a three-line spoken dialogue once, and using the leg at the shop ends the
 * quest. Without the leg, the trigger stays off and CompleteQuest ends the quest with the
 * voice04Pol line.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopPierLegTests : ShopRig
    {
        PierLegQuest pier;
        PuppetShopMenu shop;
        AudioSource pierAudio;
        ActivateTextAtLine pierText;
        Text subtitles;
        ProgressData data => ProgressManager.instance.data;

        /// The pier quest manager's trigger ahead of the player, the shop (inactive) Interaction is
        /// handed, the subtitles text and the shop collider the leg is used on.
        void BuildPier(bool holdingLeg)
        {
            var shopScreen = Make("ShopScreen", active: false);
            shop = shopScreen.AddComponent<PuppetShopMenu>();
            BuildPlayer(i => i.shopMenu = shop);
            player.AddComponent<CapsuleCollider>();
            subtitles = Make("Subtitles", "Subtitles").AddComponent<Text>();
            // The pier cutscene counts as already seen.
            data.cutscene03_3 = true;
            inventory.itemList[11].SetActive(holdingLeg);
            var shopCollider = Make("ShopCollider");
            shopCollider.transform.position = new Vector3(0, 0, 0.5f);
            shopCollider.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;

            var go = Make("PierQuestManager", active: false);
            go.transform.position = new Vector3(0, 0, -5);
            go.AddComponent<BoxCollider>().isTrigger = true;
            pierAudio = go.AddComponent<AudioSource>();
            pierText = go.AddComponent<ActivateTextAtLine>();
            pierText.theText = textBox.textFile;
            pierText.startLine = 300;
            pierText.endLine = 302;
            pier = Inspector.Wire(go.AddComponent<PierLegQuest>(), arrayLength: 17);
            go.SetActive(true);
            Frames(1);
        }

        [Fact]
        public void WalkingOntoThePierTalksOnceAndGivingTheLegEndsTheQuest()
        {
            BuildPier(holdingLeg: true);
            // Holding the leg already switches the shop over when the quest starts.
            Assert.True(shop.shopchanged);
            player.transform.position = new Vector3(0, 0, -5);
            // Entering the trigger pauses, marks the dialogue done and disables the trigger so it
            // plays only once.
            Frames(2);
            Assert.True(pauze.pauzed);
            Assert.True(data.pierLegDialogue);
            Assert.False(pier.GetComponent<BoxCollider>().enabled);
            Engine.Run(0.3f);
            Assert.Equal("Line 300", subtitles.text);
            Assert.Equal(pier.voice01, pierAudio.lastOneShot);
            // The three voices play in order over about 4 s; after 6 s the text box has handed the
            // subtitles back and unpaused.
            Engine.Run(4f);
            Assert.Equal(new[] { pier.voice01, pier.voice02, pier.voice03 }, pierAudio.oneShots);
            Engine.Run(2f);
            Assert.NotSame(subtitles, textBox.theText);
            Assert.False(textBox.isActive);
            Assert.False(pauze.pauzed);

            player.transform.position = Vector3.zero;
            Engine.Run(0.5f);
            // Using the leg at the shop sets eliseQuest to 5, unlocks the blades mod, removes the
            // leg and plays an interaction lasting about one second.
            useKeys.UseDollLeg();
            Assert.Equal(5, data.eliseQuest);
            Assert.True(data.bladesModUnlocked);
            Assert.False(inventory.itemList[11].activeSelf);
            Assert.True(alisaAnim.GetBool("isInteracting"));
            Engine.Run(1f);
            Assert.False(alisaAnim.GetBool("isInteracting"));
            Assert.Equal("Line 326", subtitles.text);
            Engine.Run(2f);
            Assert.False(textBox.isActive);
            // After the three dialogue voices come the hand-over sound and voice04, at entries 3
            // and 4.
            Assert.Equal(new[] { pier.giveLegSound, pier.voice04 }, pierAudio.oneShots.GetRange(3, 2));
            Engine.Run(2f);
            Assert.False(pauze.pauzed);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void WithoutTheLegThePierStaysSilentAndTheOtherPuppetSpeaks()
        {
            BuildPier(holdingLeg: false);
            // With no leg the shop is unchanged and the trigger is already off, so walking onto it
            // does nothing.
            Assert.False(shop.shopchanged);
            Assert.False(pier.GetComponent<BoxCollider>().enabled);
            player.transform.position = new Vector3(0, 0, -5);
            Frames(2);
            Assert.False(data.pierLegDialogue);
            Assert.False(pauze.pauzed);

            pier.CompleteQuest();
            Engine.Run(1f);
            Assert.Equal(pier.voice04Pol, pierAudio.lastOneShot);
            Assert.Equal(5, data.eliseQuest);
            Assert.Empty(Debug.exceptions);
        }
    }
}
