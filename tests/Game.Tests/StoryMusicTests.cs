/*
 * Checks the music player, the garden ambience and the scene-light scripts under simulated time.
 * Music volume follows settings.musicVolume frame by frame, and a song fades out to a stop and
 * fades in from near silence. The ambience plays a garden clip within a minute. AmbientLight,
 * MaterialLight and Door01ColorFade set the menu's ambient colour and the _Tint colour of
 * materials.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// Music, ambience and scene light.
    public class StoryMusicTests : EngineTest
    {
        [Fact]
        public void MusicFollowsTheSettingsVolumeAndFadesOutAndIn()
        {
            var rig = new StoryRig();
            Frames(1);
            rig.settings.musicVolume = 4;
            // The song is started after one frame so the music player is already running. Volume
            // is then read on the next frame.
            rig.music.PlayOutsideSong();
            Frames(1);
            Assert.Equal("outsideSong", rig.musicAudio.clip.name);
            // musicVolume 4 gives 0.8 and 2 gives 0.4, so the outside song's volume is asserted as
            // musicVolume × 0.2. A change in the setting is picked up within one frame.
            Assert.Equal(0.8f, rig.musicAudio.volume, 3);
            rig.settings.musicVolume = 2;
            Frames(1);
            Assert.Equal(0.4f, rig.musicAudio.volume, 3);

            // FadeOutMusic lowers the volume over time. After 2 s the song still plays between
            // 0.01 and 0.25, and by 3.5 s it has stopped.
            rig.music.FadeOutMusic();
            Engine.Run(2f);
            Assert.True(rig.musicAudio.isPlaying);
            Assert.InRange(rig.musicAudio.volume, 0.01f, 0.25f);
            Engine.Run(1.5f);
            Assert.False(rig.musicAudio.isPlaying);

            rig.music.PlayForestSong();
            Frames(1);
            // A new song starts near silence and fades in. After 1 s it reaches 0.35, asserted as
            // 0.7 × 0.5.
            Assert.InRange(rig.musicAudio.volume, 0.001f, 0.05f);
            Engine.Run(1f);
            Assert.Equal(0.7f * 0.5f, rig.musicAudio.volume, 3);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void GardenAmbiencePlaysWithinAMinuteAndSceneLightTintsMaterials()
        {
            // GardenPart01 is loaded first. The test then finds that scene's SceneContent object
            // and adds AmbientLight to it.
            SceneManager.LoadScene("GardenPart01");
            Frames(1);
            var rig = new StoryRig();
            var ambience = StoryRig.Go("Ambience");
            ambience.SetActive(false);
            var source = ambience.AddComponent<AudioSource>();
            var effects = ambience.AddComponent<BackgroundSoundEffects>();
            effects.gardenAmbience = new[] { new AudioClip("garden0", 3f), new AudioClip("garden1", 3f) };
            ambience.SetActive(true);

            RenderSettings.ambientSkyColor = new Color(0.2f, 0.3f, 0.4f);
            var content = GameObject.Find("SceneContent");
            content.SetActive(false);
            var ambient = content.AddComponent<AmbientLight>();
            ambient.materialColor = new Color(0.5f, 0.4f, 0.3f);
            content.SetActive(true);
            var wall = StoryRig.Go("Wall");
            wall.AddComponent<MeshRenderer>().material = new Material();
            wall.AddComponent<MaterialLight>();

            // One simulated minute in 0.1 s steps. By then the ambience has played a clip named
            // garden…, the equipment menu holds the sky ambient colour, and the wall's _Tint
            // equals AmbientLight's material colour.
            Engine.Run(60f, 0.1f);
            Assert.StartsWith("garden", source.lastOneShot.name);
            Assert.Equal(new Color(0.2f, 0.3f, 0.4f), rig.ui.GetComponent<EquipmentMenu>().sceneAmbientColor);
            Assert.Equal(ambient.materialColor, wall.GetComponent<MeshRenderer>().material.GetColor("_Tint"));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void Door01StartsBrightAndEasesToDarkOnChangeTint()
        {
            var door = StoryRig.Go("Door01");
            door.SetActive(false);
            door.AddComponent<Animator>();
            var mesh = StoryRig.Go("Mesh", parent: door).AddComponent<SkinnedMeshRenderer>();
            mesh.material = new Material();
            var fade = door.AddComponent<Door01ColorFade>();
            fade.bright = Color.white;
            fade.dark = new Color(0.2f, 0.2f, 0.2f);
            door.SetActive(true);

            // After the first frame the door's mesh is tinted with the bright colour.
            Frames(1);
            Assert.Equal(Color.white, mesh.material.GetColor("_Tint"));
            // ChangeTint eases the tint toward the dark colour. After 4 s the red channel is 0.2
            // to two decimals.
            fade.ChangeTint();
            Engine.Run(4f);
            Assert.Equal(0.2f, mesh.material.GetColor("_Tint").r, 2);
            Assert.Empty(Debug.exceptions);
        }
    }
}
