/*
 * Adds coroutines and helpers to Interaction that time fades, menu cameras, pausing, input locks
 * and music around using keys, the shop screen, scene entry, leaving to the countryside and
 * stairs. The coroutines set interactionIsActive at or near the start. They then either clear it
 * at the end or hand that off to ActivateInteractionAgain. They toggle the fadeControl animator's
 * Fade bool with waits so screens and cameras swap between the two fade states. OpenShopMenu and
 * ClosingShopMenu form a pair: the first pauses and disables movement and weapon, and the second
 * restores them. EquipmentMenu's buttonLock is released last in most sequences, so menu input
 * stays blocked until each sequence ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class Interaction : MonoBehaviour
{

     /// <summary>
     /// Shares its timing with UsingIronThorns: 0.45 s with icons hidden, then the menu closes, and
     /// 0.5 s later the key is used.
     /// </summary>
     public IEnumerator UsingCherub()
     {
          interactionIsActive = true;
          equipmentIconHolder.SetActive(false);
          yield return new WaitForSeconds(0.45f);
          MenuCameraOff();
          equipmentMenu.SetActive(false);
          fadeControl.SetBool("Fade", false);
          yield return new WaitForSeconds(0.5f);
          interactionIsActive = false;
          playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
          // The key takes effect only after the menu is gone and canOpenMenu is back on, about
          // 0.95 s after the coroutine starts.
          player.GetComponent<UseKeys>().UseCherub();
          equipmentMenuScript.buttonLock = false;
     }

          public IEnumerator UsingIronThorns()
     {
          interactionIsActive = true;
          equipmentIconHolder.SetActive(false);
          yield return new WaitForSeconds(0.45f);
          MenuCameraOff();
          equipmentMenu.SetActive(false);
          fadeControl.SetBool("Fade", false);
          yield return new WaitForSeconds(0.5f);
          interactionIsActive = false;
          playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
          player.GetComponent<UseKeys>().UseIronThorns();
          equipmentMenuScript.buttonLock = false;
     }

     public IEnumerator OpenShopMenu()
     {
          // Pausing and disabling movement and weapon come first, so the player cannot act during
          // the 0.6 s before the shop appears.
          pauze.pauzeOn();
          interactionIsActive = true;
          player.GetComponent<AlisaMovement>().disabled = true;
          weaponControl.disabled = true;
          yield return new WaitForSeconds(0.2f);
          fadeControl.SetBool("Fade", true);
          yield return new WaitForSeconds(0.4f);
          shopScreen.SetActive(true);
          fadeControl.SetBool("Fade", false);
          MenuCameraOn();
          shopMenu.OpeningShop();
          yield return new WaitForSeconds(0.25f);
          audioSource.PlayOneShot(shopMenu.comeUpSound, 1f);
          // Buttons unlock 0.85 s after the start (0.2 + 0.4 + 0.25), once the come-up sound has
          // played.
          equipmentMenuScript.buttonLock = false;
          
     }

     /// <summary>
     /// Reverses OpenShopMenu over 0.9 s (0.1 + 0.4 + 0.4). Movement, weapon, menu and pause are
     /// restored only after the fade back has finished.
     /// </summary>
     public IEnumerator ClosingShopMenu()
     {
          yield return new WaitForSeconds(0.1f);
          fadeControl.SetBool("Fade", true);
          yield return new WaitForSeconds(0.4f);
          MenuCameraOff();
          shopScreen.SetActive(false);
          fadeControl.SetBool("Fade", false);
          yield return new WaitForSeconds(0.4f);
          interactionIsActive = false;
          player.GetComponent<AlisaMovement>().disabled = false;
          weaponControl.disabled = false;
          equipmentMenuScript.canOpenMenu = true;
          pauze.pauzeOff();
          equipmentMenuScript.buttonLock = false;
     }

     IEnumerator EnterExclusiveScene ()
     {
          interactionIsActive = true;
          yield return new WaitForSeconds(0.3f);
          Scene currentScene = SceneManager.GetActiveScene();
          // The door sound plays only when the active scene is named InHouse.
          if (currentScene.name == "InHouse")
          {
               audioSource.PlayOneShot(closeHouseDoor, 1f);
          }
          yield return new WaitForSeconds(0.2f);
          fadeControl.SetBool("Fade", false);
          // Interaction is re-enabled through ActivateInteractionAgain rather than by clearing
          // interactionIsActive here.
          StartCoroutine(ActivateInteractionAgain());
          anim.SetBool("isInteracting", false);
          player.GetComponent<AlisaMovement>().cantMove = false;
          playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
          pauze.SoftPauzeOff();
          pauze.pauzeOff();
          yield return new WaitForSeconds(0.25f);
          // In any scene whose name contains Garden, boss03Defeated selects the track. The clip
          // check keeps the track from restarting if it is already playing. Example: boss not
          // defeated and ironGarden01Song already loaded, so the first test fails, the second
          // needs the boss defeated, and nothing changes.
          if(currentScene.name.Contains("Garden")){
               if (musicPlayer.audioSource.clip != musicPlayer.ironGarden01Song && !ProgressManager.instance.data.boss03Defeated)
               {
                    musicPlayer.PlayIronGarden01Music();
               }
               else if (musicPlayer.audioSource.clip != musicPlayer.ironGarden02Song && ProgressManager.instance.data.boss03Defeated)
               {
                    musicPlayer.PlayIronGarden02Music();
               }
          }
          // The InHouse song starts 1.5 s after the coroutine begins (0.3 + 0.2 + 0.25 + 0.75).
          yield return new WaitForSeconds(0.75f);
          if (currentScene.name == "InHouse")
          {
               musicPlayer.PlayInHouseSong();
          }

     }

     /// <summary>
     /// Stops music and pauses before fading out, then loads CountrySide01 after 1 s. Coroutines
     /// stop when their object is destroyed, so the later steps run only if this Interaction
     /// outlives the scene change.
     /// </summary>
     IEnumerator ToCountrySideFade()
     {
          
          musicPlayer.StopMusic();
          pauze.pauzeOn();
          audioSource.PlayOneShot(openHouseDoor, 1f);
          interactionIsActive = true;
          fadeControl.SetBool("Fade", true);
          yield return new WaitForSeconds(1);
          SceneManager.LoadScene("CountrySide01");
          yield return new WaitForSeconds(0.2f);
          fadeControl.SetBool("Fade", false);
          StartCoroutine(ActivateInteractionAgain());
          anim.SetBool("isInteracting", false);
          player.GetComponent<AlisaMovement>().cantMove = false;
          playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
          audioSource.PlayOneShot(closeHouseDoor, 1f);
          yield return new WaitForSeconds(0.1f);
          pauze.pauzeOff();
          yield return new WaitForSeconds(0.3f);
          musicPlayer.PlayOutsideSong();
          // Aiming is restored last, about 0.6 s after the scene load is requested.
          weaponControl.canAim = true;
          
          
     }

     /// <summary>
     /// Locks buttons and the equipment menu and marks Charlotte active before OpeningCharlotte
     /// runs. The animator bool is set on whatever object interactWhat currently holds.
     /// </summary>
     public void OpenCharlotteFirstTime()
     {
          equipmentMenuScript.buttonLock = true;
          interactWhat.transform.GetComponent<Animator>().SetBool("CharlotteIsOpen", true);
          playerUI.GetComponent<EquipmentMenu>().charlotteIsActive = true;
          playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
          StartCoroutine(OpeningCharlotte());
     }


     /// <summary>
     /// Ends stair movement by clearing both direction flags and making the player capsule solid
     /// again. It also re-enables movement, weapon and menu and ends invulnerability. It undoes
     /// state that stair movement is expected to have set.
     /// </summary>
     public void StopStairs ()
     {
          playerMovingDown = false;
          playerMovingUp = false;
          player.GetComponent<CapsuleCollider>().isTrigger = false;
          player.GetComponent<AlisaMovement>().disabled = false;
          weaponControl.disabled = false;
          playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
          attributes.invulnerable = false;
     }
}
