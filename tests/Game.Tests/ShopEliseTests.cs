/*
 * Follows Elise's quest at her hole. It covers the first talk that opens the hatch, handing over
 * the doll leg, resuming at a saved stage, her death, and her absence once the quest has ended.
 * BuildElise writes the saved stage and quest state before Elise is created, puts the player on
 * the fixed talking spot, and places her quest collider between them. The arena object stays
 * inactive and is only read for its wave number and kill count. Dialogue shows as "Line N" in the
 * subtitles, so tests compare against the quest text's start line.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopEliseTests : ShopRig
    {
        EliseQuest elise;
        ActivateTextAtLine questText;
        EnemyWavesGame waves;
        Text subtitles;
        ProgressData data => ProgressManager.instance.data;
        static readonly Vector3 talkSpot = new Vector3(2.091396f, -7.6445f, 36.05f);

        /// Elise in her hole in front of the talking spot, her quest collider, the subtitles text
        /// and the arena she reads the wave from.
        void BuildElise(int stage = 0, int questState = 0)
        {
            BuildPlayer();
            data.eliseQuestCurrent = stage;
            data.eliseQuest = questState;
            // The player stands on the spot; Elise is 0.7 ahead on z and her quest collider
            // halfway between, at 0.35.
            player.transform.position = talkSpot;
            subtitles = Make("Subtitles", "Subtitles").AddComponent<Text>();
            // Kept inactive, so the arena's own logic never runs and the tests set its counters
            // directly.
            var arena = Make("WavesGameStarter", active: false);
            waves = arena.AddComponent<EnemyWavesGame>();

            var go = Make("Elise", active: false);
            go.transform.position = talkSpot + new Vector3(0, 0, 0.7f);
            go.AddComponent<Animator>();
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<AudioSource>();
            go.AddComponent<CapsuleCollider>();
            go.AddComponent<BoxCollider>();
            elise = go.AddComponent<EliseQuest>();
            var quest = Make("QuestCollider", parent: go);
            quest.transform.position = talkSpot + new Vector3(0, 0, 0.35f);
            quest.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
            questText = quest.AddComponent<ActivateTextAtLine>();
            questText.theText = textBox.textFile;
            questText.startLine = 170;
            questText.endLine = 176;
            elise.questCollider = quest;
            elise.waveGame = waves;
            Inspector.Wire(elise, arrayLength: 8);
            elise.exitHole.position = new Vector3(8, talkSpot.y, 36.6f);
            elise.bookItem.gameObject.AddComponent<BoxCollider>();
            // Starts as DialogueCollider; opening the hatch is expected to rename it Ladder.
            elise.ladderCol.name = "DialogueCollider";
            elise.camera04.SetActive(false);
            go.SetActive(true);
            Frames(1);
        }

        [Fact]
        public void EliseTalksOpensTheHatchThenTakesTheLegAndCrawlsAway()
        {
            BuildElise();
            // The player starts 0.2 behind the spot and is expected to be moved onto it once the
            // talk begins.
            player.transform.position = talkSpot + new Vector3(0, 0, -0.2f);
            Press(settings.keys["Action"], 2);
            Assert.Equal(talkSpot, player.transform.position);
            Assert.Same(subtitles, textBox.theText);
            Assert.Equal("Line 170", subtitles.text);
            Assert.Contains(elise.dialogue01, elise.GetComponent<AudioSource>().oneShots);
            Assert.True(elise.camera04.activeSelf);
            // About 20 s in the hatch is open. After another 10 s, stage 1 is saved, the next line
            // is 192, and the pause is lifted.
            Engine.Run(20f);
            Assert.True(elise.holeLid.GetBool("Open"));
            Assert.Equal("Ladder", elise.ladderCol.name);
            Engine.Run(10f);
            Assert.Equal(1, data.eliseQuestCurrent);
            Assert.Equal(192, questText.startLine);
            Assert.False(textBox.isActive);
            Assert.False(pauze.softPauzed);
            Assert.True(elise.camera01.activeSelf);

            // Stage 2 is set by hand, and the leg in inventory entry 11 is expected to be used up
            // and the next line moved to 185.
            data.eliseQuestCurrent = 2;
            inventory.itemList[11].SetActive(true);
            useKeys.UseDollLeg();
            Assert.False(inventory.itemList[11].activeSelf);
            Assert.Equal(185, questText.startLine);
            // SetBook puts the book in her hand, ReleaseBook unparents it and SetNote switches off
            // its collider.
            elise.SetBook();
            Assert.Same(elise.hand, elise.bookItem.parent);
            elise.ReleaseBook();
            Assert.Null(elise.bookItem.parent);
            elise.SetNote();
            Assert.False(elise.bookItem.GetComponent<BoxCollider>().enabled);
            // After 17 s she is expected to be moving with her closing line. Four seconds later
            // she is hidden and deactivated, and quest state 1 is saved.
            Engine.Run(17f);
            Assert.True(elise.GetComponent<Animator>().GetBool("Move"));
            Assert.Contains(elise.dialogueEnd, elise.GetComponent<AudioSource>().oneShots);
            Engine.Run(4f);
            Assert.False(elise.graphics.enabled);
            Assert.Equal(1, data.eliseQuest);
            Assert.False(elise.gameObject.activeSelf);
            Assert.False(pauze.softPauzed);
            Assert.Empty(Debug.exceptions);
        }

        [Theory]
        [InlineData(0, 0, true)]
        [InlineData(1, 3, false)]
        [InlineData(3, 10, false)]
        [InlineData(3, 17, true)]
        public void AShotKillsHerOnlyOutsideTheArenaWavesAMeleeHitAlways(int wave, int killed, bool shotKills)
        {
            BuildElise();
            // A shot kills her only with no wave running or after all 17 kills; in the middle of
            // waves 1 or 3 it does not.
            waves.waveNumber = wave;
            waves.enemiesKilled = killed;
            elise.GotHit();
            Assert.Equal(shotKills, elise.enemyIsDead);
            Assert.Equal(shotKills ? 2 : 0, data.eliseQuest);

            // A melee hit is expected to kill her in every case and save quest state 2.
            elise.GotMeleeHit();
            Assert.True(elise.enemyIsDead);
            Assert.Equal(2, data.eliseQuest);
            Assert.True(elise.GetComponent<Animator>().GetBool("Die"));
            Assert.False(elise.GetComponent<CapsuleCollider>().enabled);
            Frames(1);
            Assert.False(elise.questCollider.activeSelf);
            // Six seconds after death, four toothWheel clones are expected and her material is
            // expected to be entry 4.
            Engine.Run(6f);
            Assert.Equal(4, System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "toothWheel(Clone)").Length);
            Assert.Same(elise.material[4], elise.graphics.sharedMaterial);
            Assert.Empty(Debug.exceptions);
        }

        [Theory]
        [InlineData(1, 192)]
        [InlineData(2, 194)]
        public void TalkingToHerAgainResumesTheSavedStage(int stage, int line)
        {
            BuildElise(stage);
            Assert.Equal(line, questText.startLine);
            Assert.True(elise.holeLid.GetBool("Skip"));
            Assert.Equal("Ladder", elise.ladderCol.name);

            Press(settings.keys["Action"], 2);
            Assert.Equal("Line " + line, subtitles.text);
            // The voice line depends on the stage, and the player is expected to look down.
            Assert.Equal(stage == 1 ? elise.Illwait : elise.didYouFindIt, elise.GetComponent<AudioSource>().lastOneShot);
            Assert.True(player.GetComponentInChildren<Animator>().GetBool("LookDown"));
            // After 5.5 s the talk has closed and the saved stage is unchanged.
            Engine.Run(5.5f);
            Assert.False(textBox.isActive);
            Assert.False(pauze.softPauzed);
            Assert.True(elise.camera01.activeSelf);
            Assert.Equal(stage, data.eliseQuestCurrent);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void OnceTheQuestEndedSheIsGoneAndTheBookRests()
        {
            // With quest state 1, Elise is expected to be inactive from the start and the book
            // already at its resting position.
            BuildElise(questState: 1);
            Assert.False(elise.gameObject.activeSelf);
            Assert.Equal(new Vector3(2.076f, -8.38f, 36.53f), elise.bookItem.position);
            Assert.Empty(Debug.exceptions);
        }
    }
}
