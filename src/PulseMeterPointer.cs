/*
 * Drives the pulse meter needle, which taps out a four-digit code with each digit from 1 to 5, one
 * beat per second. If the meter was used, Start replays the code saved in progress data, or rolls
 * a new one when none is saved; if not, it only plays an endless idle tick. SetTheCode, also
 * called from ClockInteraction.ConnectPulseMeter, stores the code, stops the idle tick and starts
 * a loop: Pulse plays the four digits, then hands back to StartAnimation, which starts Pulse
 * again. The four digit fields and theCode are shared by all of these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PulseMeterPointer : MonoBehaviour { 

    Animator anim;

    /// <summary>
    /// Digits of theCode, each 1 to 5. A value of 0 means the digit has not been derived yet.
    /// </summary>
    public int firstPulse;
    public int secondPulse;
    public int thirdPulse;
    public int fourthPulse;
    /// <summary>
    /// The four digits as one number, for example 3, 1, 4 and 5 give 3145; saved as sheepCode in
    /// progress data.
    /// </summary>
    public int theCode;
    /// <summary>
    /// Keeps the idle Tick loop running. SetTheCode clears it, so the loop ends after its current
    /// one-second wait.
    /// </summary>
    bool emptyTicking;
    public AudioSource audioSource;
    public AudioClip clockTick;

    /// <summary>
    /// A saved sheepCode of 0 means no code exists yet, so a used meter rolls a new one. Otherwise
    /// the digits are rebuilt from the saved code, so the same code replays after loading.
    /// </summary>
    void Start () {
        anim = GetComponent<Animator>();
        if (ProgressManager.instance.data.pulseMeterUsed) {
            if (ProgressManager.instance.data.sheepCode != 0) {
                theCode = ProgressManager.instance.data.sheepCode;
                DoTheAnimation();
            } else {
                SetTheCode();
            }
        } else if (!emptyTicking) {
            emptyTicking = true;
            Ticking();
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so each digit is 1 to 5. The loop rerolls
    /// all four digits while they are all equal, which rules out 1111 through 5555; every other
    /// combination is kept.
    /// </summary>
    public void SetTheCode() {
        emptyTicking = false;
        firstPulse = Random.Range(1, 6);
        secondPulse = Random.Range(1, 6);
        thirdPulse = Random.Range(1, 6);
        fourthPulse = Random.Range(1, 6);
        theCode = (firstPulse * 1000) + (secondPulse * 100) + (thirdPulse * 10) + (fourthPulse * 1);
        while (theCode == 1111 || theCode == 2222 || theCode == 3333 || theCode == 4444 || theCode == 5555) {
            firstPulse = Random.Range(1, 6);
            secondPulse = Random.Range(1, 6);
            thirdPulse = Random.Range(1, 6);
            fourthPulse = Random.Range(1, 6);
            theCode = (firstPulse * 1000) + (secondPulse * 100) + (thirdPulse * 10) + (fourthPulse * 1);
        }
        ProgressManager.instance.data.sheepCode = theCode;
        StartAnimation();
    }

    // Stelt de codes per radertik in, en start ze. 
    void StartAnimation() {
        // Fills in any digit still 0 from theCode before each round. After SetTheCode or
        // DoTheAnimation all four digits are already set, so in practice this only restarts Pulse.
        if (firstPulse == 0) {
            if (theCode > 1000 && theCode < 2000) {
                firstPulse = 1;
            } 
            if (theCode > 2000 && theCode < 3000) {
                firstPulse = 2;
            }
            if (theCode > 3000 && theCode < 4000) {
                firstPulse = 3;
            }
            if (theCode > 4000 && theCode < 5000) {
                firstPulse = 4;
            }
            if (theCode > 5000 && theCode < 6000) {
                firstPulse = 5;
            }
        }
        if (secondPulse == 0) {
            if (theCode - (firstPulse * 1000) > 100 && theCode - (firstPulse * 1000) < 200) {
                secondPulse = 1;
            }
            if (theCode - (firstPulse * 1000) > 200 && theCode - (firstPulse * 1000) < 300) {
                secondPulse = 2;
            }
            if (theCode - (firstPulse * 1000) > 300 && theCode - (firstPulse * 1000) < 400) {
                secondPulse = 3;
            }
            if (theCode - (firstPulse * 1000) > 400 && theCode - (firstPulse * 1000) < 500) {
                secondPulse = 4;
            }
            if (theCode - (firstPulse * 1000) > 500 && theCode - (firstPulse * 1000) < 600) {
                secondPulse = 5;
            }
        }

        if (thirdPulse == 0) {
            if (theCode - (firstPulse * 1000) - (secondPulse * 100) > 10 && theCode - (firstPulse * 1000) - (secondPulse * 100) < 20) {
                thirdPulse = 1;
            }
            if (theCode - (firstPulse * 1000) - (secondPulse * 100) > 20 && theCode - (firstPulse * 1000) - (secondPulse * 100) < 30) {
                thirdPulse = 2;
            }
            if (theCode - (firstPulse * 1000) - (secondPulse * 100) > 30 && theCode - (firstPulse * 1000) - (secondPulse * 100) < 40) {
                thirdPulse = 3;
            }
            if (theCode - (firstPulse * 1000) - (secondPulse * 100) > 40 && theCode - (firstPulse * 1000) - (secondPulse * 100) < 50) {
                thirdPulse = 4;
            }
            if (theCode - (firstPulse * 1000) - (secondPulse * 100) > 50 && theCode - (firstPulse * 1000) - (secondPulse * 100) < 60) {
                thirdPulse = 5;
            }
        }
        if (fourthPulse == 0) {
            if (theCode - (firstPulse * 1000) - (secondPulse * 100) -(thirdPulse * 10) > 1) {
                fourthPulse = 1;
            }
            if (theCode - (firstPulse * 1000) - (secondPulse * 100) - (thirdPulse * 10) > 2) {
                fourthPulse = 2;
            }
            if (theCode - (firstPulse * 1000) - (secondPulse * 100) - (thirdPulse * 10) > 3) {
                fourthPulse = 3;
            }
            if (theCode - (firstPulse * 1000) - (secondPulse * 100) - (thirdPulse * 10) > 4) {
                fourthPulse = 4;
            }
            if (theCode - (firstPulse * 1000) - (secondPulse * 100) - (thirdPulse * 10) > 5) {
                fourthPulse = 5;
            }
        }
        StartCoroutine(Pulse());
    }
    
    void Ticking() {
        StartCoroutine(Tick());
    }

    /// <summary>
    /// One round: for each digit, fire the matching PulseN trigger, play a tick and wait one
    /// second; the last tick plays at 0.7 volume. A digit outside 1–5 fires no trigger but still
    /// ticks. After four seconds StartAnimation begins the next round, so the code repeats without
    /// end.
    /// </summary>
    IEnumerator Pulse() {
        if (firstPulse == 1) {
            anim.SetTrigger("Pulse1");
        } else if (firstPulse == 2) {
            anim.SetTrigger("Pulse2");
        } else if (firstPulse == 3) {
            anim.SetTrigger("Pulse3");
        } else if (firstPulse == 4) {
            anim.SetTrigger("Pulse4");
        } else if (firstPulse == 5) {
            anim.SetTrigger("Pulse5");
        }
        audioSource.PlayOneShot(clockTick);
        yield return new WaitForSeconds(1f);
        if (secondPulse == 1) {
            anim.SetTrigger("Pulse1");
        } else if (secondPulse == 2) {
            anim.SetTrigger("Pulse2");
        } else if (secondPulse == 3) {
            anim.SetTrigger("Pulse3");
        } else if (secondPulse == 4) {
            anim.SetTrigger("Pulse4");
        } else if (secondPulse == 5) {
            anim.SetTrigger("Pulse5");
        }
        audioSource.PlayOneShot(clockTick);
        yield return new WaitForSeconds(1f);
        if (thirdPulse == 1) {
            anim.SetTrigger("Pulse1");
        } else if (thirdPulse == 2) {
            anim.SetTrigger("Pulse2");
        } else if (thirdPulse == 3) {
            anim.SetTrigger("Pulse3");
        } else if (thirdPulse == 4) {
            anim.SetTrigger("Pulse4");
        } else if (thirdPulse == 5) {
            anim.SetTrigger("Pulse5");
        }
        audioSource.PlayOneShot(clockTick);
        yield return new WaitForSeconds(1f);
        if (fourthPulse == 1) {
            anim.SetTrigger("Pulse1");
        } else if (fourthPulse == 2) {
            anim.SetTrigger("Pulse2");
        } else if (fourthPulse == 3) {
            anim.SetTrigger("Pulse3");
        } else if (fourthPulse == 4) {
            anim.SetTrigger("Pulse4");
        } else if (fourthPulse == 5) {
            anim.SetTrigger("Pulse5");
        }
        audioSource.PlayOneShot(clockTick, 0.7f);
        yield return new WaitForSeconds(1f);

        StartAnimation();
    }

    /// <summary>
    /// Idle tick once per second. While emptyTicking stays set, each round starts a new coroutine
    /// through Ticking.
    /// </summary>
    IEnumerator Tick() {
        audioSource.PlayOneShot(clockTick);
        yield return new WaitForSeconds(1f);
        if (emptyTicking) {
            Ticking();
        }
    }

    /// <summary>
    /// Rebuilds the digits from a saved code by peeling off place values. For 3145: it lies between
    /// 3000 and 4000, giving 3; the remainder 145 gives 1; 45 gives 4; and 5 gives 5. The strict
    /// bounds are never hit, because the lower digits are at least 1, so the remainder after the
    /// first digit is at least 111.
    /// </summary>
    void DoTheAnimation() {
        if (theCode > 1000 && theCode < 2000) {
            firstPulse = 1;
        }
        if (theCode > 2000 && theCode < 3000) {
            firstPulse = 2;
        }
        if (theCode > 3000 && theCode < 4000) {
            firstPulse = 3;
        }
        if (theCode > 4000 && theCode < 5000) {
            firstPulse = 4;
        }
        if (theCode > 5000 && theCode < 6000) {
            firstPulse = 5;
        }
        if (theCode - (firstPulse * 1000) > 100 && theCode - (firstPulse * 1000) < 200) {
            secondPulse = 1;
        }
        if (theCode - (firstPulse * 1000) > 200 && theCode - (firstPulse * 1000) < 300) {
            secondPulse = 2;
        }
        if (theCode - (firstPulse * 1000) > 300 && theCode - (firstPulse * 1000) < 400) {
            secondPulse = 3;
        }
        if (theCode - (firstPulse * 1000) > 400 && theCode - (firstPulse * 1000) < 500) {
            secondPulse = 4;
        }
        if (theCode - (firstPulse * 1000) > 500 && theCode - (firstPulse * 1000) < 600) {
            secondPulse = 5;
        }
        if (theCode - (firstPulse * 1000) - (secondPulse * 100) > 10 && theCode - (firstPulse * 1000) - (secondPulse * 100) < 20) {
            thirdPulse = 1;
        }
        if (theCode - (firstPulse * 1000) - (secondPulse * 100) > 20 && theCode - (firstPulse * 1000) - (secondPulse * 100) < 30) {
            thirdPulse = 2;
        }
        if (theCode - (firstPulse * 1000) - (secondPulse * 100) > 30 && theCode - (firstPulse * 1000) - (secondPulse * 100) < 40) {
            thirdPulse = 3;
        }
        if (theCode - (firstPulse * 1000) - (secondPulse * 100) > 40 && theCode - (firstPulse * 1000) - (secondPulse * 100) < 50) {
            thirdPulse = 4;
        }
        if (theCode - (firstPulse * 1000) - (secondPulse * 100) > 50 && theCode - (firstPulse * 1000) - (secondPulse * 100) < 60) {
            thirdPulse = 5;
        }
        if (theCode - (firstPulse * 1000) - (secondPulse * 100) -(thirdPulse * 10) == 1) {
            fourthPulse = 1;
        }
        if (theCode - (firstPulse * 1000) - (secondPulse * 100) - (thirdPulse * 10) == 2) {
            fourthPulse = 2;
        }
        if (theCode - (firstPulse * 1000) - (secondPulse * 100) - (thirdPulse * 10) == 3) {
            fourthPulse = 3;
        }
        if (theCode - (firstPulse * 1000) - (secondPulse * 100) - (thirdPulse * 10) == 4) {
            fourthPulse = 4;
        }
        if (theCode - (firstPulse * 1000) - (secondPulse * 100) - (thirdPulse*10) == 5) {
            fourthPulse = 5;
        }
        // Start read theCode from sheepCode, so this write happens only if the two differ.
        if (ProgressManager.instance.data.sheepCode != theCode) {
            ProgressManager.instance.data.sheepCode = theCode;
        }
        StartCoroutine(Pulse());
    }
}
