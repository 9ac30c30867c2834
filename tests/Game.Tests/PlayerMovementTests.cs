/*
 * Drives the player rig with simulated keys and engine time, then checks position, animator
 * parameters, facing and the clips the footsteps play. Each test builds a fresh persistence root
 * and PlayerRig and lets a frame pass before input begins. It then alternates key changes with
 * Engine.Run or Frames before asserting, and ends by requiring that no exceptions were logged.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerMovementTests : EngineTest
    {
        [Fact]
        public void AxesWalkAndRunTheSprintKeyTurnsAroundAndFootstepsSoundTheFloor()
        {
            PersistenceRoot();
            var rig = new PlayerRig();
            // The only ground here is a wide, thin collider one unit below the rig, and the tile
            // clip is set on the footsteps before the first frame runs.
            var floor = Make("TileFloor");
            floor.AddComponent<BoxCollider>().size = new Vector3(50, 0.2f, 50);
            floor.transform.position = new Vector3(0, -1, 0);
            rig.footsteps.tileGround = new AudioClip("tile", 0.3f);
            Frames(1);

            Input.SetKey(KeyCode.UpArrow, true);
            Engine.Run(1f);
            float walked = rig.root.transform.position.z;
            // One second of forward input must cover 0.8 to 1 unit along z, so walking runs close
            // to one unit per second.
            Assert.InRange(walked, 0.8f, 1f);
            Assert.Equal(1f, rig.anim.GetFloat("inputV"));
            Assert.False(rig.anim.GetBool("sprinting"));

            Input.SetKey(KeyCode.LeftShift, true);
            Engine.Run(1f);
            Assert.True(rig.anim.GetBool("sprinting"));
            // The second second, with shift held, must add 2.2 to 2.6 units, well over twice the
            // walking distance.
            Assert.InRange(rig.root.transform.position.z - walked, 2.2f, 2.6f);
            Input.SetKey(KeyCode.LeftShift, false);
            Input.SetKey(KeyCode.UpArrow, false);
            Frames(2);

            Input.SetKey(KeyCode.DownArrow, true);
            Frames(2);
            // Back is held for two frames, shift is tapped once, and back is then released; within
            // half a second the model must face about 180 degrees.
            Input.PressKey(KeyCode.LeftShift);
            Frames(1);
            Input.SetKey(KeyCode.DownArrow, false);
            Engine.Run(0.5f);
            Assert.InRange(rig.root.transform.eulerAngles.y, 170f, 190f);

            rig.footsteps.feetGround = new AudioClip("bare feet", 0.3f);
            // The first step is played with the bare-feet clip and the dress slot as the rig left
            // it. After slot03Dress becomes 1 and a frame passes, the second step must play the
            // tile clip and leave groundType at 2.
            rig.footsteps.FootStepSound();
            ProgressManager.instance.data.slot03Dress = 1;
            Frames(1);
            rig.footsteps.FootStepSound();
            Assert.Equal(2, rig.footsteps.groundType);
            Assert.Equal(new[] { "bare feet", "tile" }, rig.alisa.GetComponent<AudioSource>().oneShots.ConvertAll(c => c.name));
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void DodgeNeedsThePerkJumpsBackLandsAndCoolsDown()
        {
            PersistenceRoot();
            var rig = new PlayerRig();
            Frames(1);
            // The saved data has no dodge perk yet, so Backspace must leave jumpState at 0.
            Input.PressKey(KeyCode.Backspace);
            Frames(2);
            Assert.Equal(0, rig.attributes.jumpState);

            ProgressManager.instance.data.dodge = true;
            Input.PressKey(KeyCode.Backspace);
            Frames(1);
            Assert.True(rig.attributes.dodging);
            Assert.True(rig.anim.GetBool("Dodge"));
            // Half a second into the dodge, jumpState must be 2 and the root must have moved 0.85
            // to 1 unit backward along z.
            Engine.Run(0.5f);
            Assert.Equal(2, rig.attributes.jumpState);
            Assert.InRange(rig.root.transform.position.z, -1f, -0.85f);

            // Reporting the DodgeLand state, with 0.95 passed along, is enough for jumpState to
            // return to 0 one frame later.
            rig.anim.SetStateInfo("DodgeLand", "DodgeLand", 0.95f);
            Frames(1);
            Assert.Equal(0, rig.attributes.jumpState);
            rig.anim.SetStateInfo("Idle", "Idle");
            // The trigger is cleared here, so the Dodge check that follows reflects only the next
            // key press.
            rig.anim.ResetTrigger("Dodge");
            // CapsLock right after landing must not start a dodge. The same key does start one
            // after 0.7 more seconds, so the cooldown is longer than one frame and no longer than
            // 0.7 seconds.
            Input.PressKey(KeyCode.CapsLock);
            Frames(1);
            Assert.False(rig.anim.GetBool("Dodge"));
            Engine.Run(0.7f);
            Input.PressKey(KeyCode.CapsLock);
            Frames(1);
            Assert.True(rig.anim.GetBool("Dodge"));
            Assert.Empty(Debug.exceptions);
        }
    }
}
