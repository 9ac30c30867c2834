/*
 * Checks that story progress reaches the Steam achievement API. Finishing the last missing note
 * and running the mid-game title each record an achievement. AchievementManager stores stats only
 * after SteamManager reports it is initialized, and the test expects a second store right after
 * the first to be dropped. Each test builds its scene by hand and flips SteamManager.Initialized
 * itself. It then advances frames or simulated seconds and asserts on the achieved and stored sets
 * and the store counter of SteamUserStats.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// Achievements through the store stand-in.
    public class StoryAchievementTests : EngineTest
    {
        [Fact]
        public void LastNoteAndTheMidGameTitleRecordTheirAchievements()
        {
            SceneManager.LoadScene("WarmRoom");
            Frames(1);
            var rig = new StoryRig();
            rig.persistence.AddComponent<AchievementManager>();
            // Set before the frame below, so the manager sees Steam as ready when it starts.
            SteamManager.Initialized = true;
            rig.player.AddComponent<NoteProgress>();
            // Every note scene but index 10 is marked found, so the SetNote call fills the last
            // gap. The test then expects index 10 to be set and Investigation to be achieved.
            for (int i = 0; i < 18; i++) rig.data.noteScenes[i] = i != 10;
            Frames(1);

            GameObject.FindWithTag("Player").GetComponent<NoteProgress>().SetNote();
            Assert.True(rig.data.noteScenes[10]);
            Assert.Contains("Investigation", SteamUserStats.Achieved);

            // Set before StartSequence. The sorted store list below then expects EliteSoldier
            // beside the earlier Investigation.
            rig.data.collectorsRetreated = 3;
            var titleGo = StoryRig.Go("MidGameTitle");
            titleGo.AddComponent<AudioSource>();
            var title = titleGo.AddComponent<MidGameTitle>();
            StoryRig.Clips(title);
            title.cc = StoryRig.Go("CC");
            title.ay = StoryRig.Go("AY");
            title.blackBG = StoryRig.Go("BlackBG");
            title.cc.SetActive(false);
            title.ay.SetActive(false);
            title.blackBG.SetActive(false);
            title.anim = rig.fadeAnim;
            title.StartSequence();
            // Stored is sorted before the compare, so the check does not depend on the order in
            // which the two achievements were stored.
            Assert.Equal(new[] { "EliteSoldier", "Investigation" }, SteamUserStats.Stored.OrderBy(s => s));
            Assert.True(title.blackBG.activeSelf);
            Assert.Equal(5f, rig.fadeAnim.speed);
            // After 5 s the first reveal is on. After 12 s more the sequence has loaded
            // Stockroom01 and the fade speed is back from 5 to 1.
            Engine.Run(5f);
            Assert.True(title.cc.activeSelf);
            Engine.Run(12f);
            Assert.Equal("Stockroom01", SceneManager.GetActiveScene().name);
            Assert.Equal(1f, rig.fadeAnim.speed);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void StoreSteamStatsWaitsForTheStoreAndSixtySecondsBetweenStores()
        {
            PersistenceRoot();
            var achievements = Make("Achievements").AddComponent<AchievementManager>();
            SteamUserStats.SetAchievement("YourMotherCalled");
            // Runs 61 simulated seconds in half-second steps with Steam not initialized. The store
            // call that follows must be dropped, so StoreCount stays 0.
            Engine.Run(61f, 0.5f);
            achievements.StoreSteamStats();
            Assert.Equal(0, SteamUserStats.StoreCount);

            SteamManager.Initialized = true;
            Frames(1);
            achievements.StoreSteamStats();
            // Called twice back to back. Only one store is expected, and it includes the
            // achievement set earlier.
            achievements.StoreSteamStats();
            Assert.Equal(1, SteamUserStats.StoreCount);
            Assert.Contains("YourMotherCalled", SteamUserStats.Stored);

            // Turning Steam off must clear steamIsActive within one frame.
            SteamManager.Initialized = false;
            Frames(1);
            Assert.False(achievements.steamIsActive);
        }
    }
}
