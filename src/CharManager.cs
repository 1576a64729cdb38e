/*
 * Runs a character-selection screen: currentChar steps through the Char enum, and after each step
 * or stored change ChangeMeshes, ButtonControl and ControlUnlocked are rerun so the shown mesh,
 * materials and buttons match PlayerPrefs. Each character's unlock state is stored as an int under
 * its enum name, where 1 means unlocked and a missing key reads as 0, locked. The key "selected"
 * holds the chosen character's enum value, and "bonus" holds a balance that Unlock spends.
 * Characters with a value below 17 are shown on the player1 objects and the rest on the player2
 * objects. Leaving the screen loads a randomly chosen scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharManager : MonoBehaviour {

    /// <summary>
    /// Shown while the current character is locked and hidden once it is unlocked, by
    /// ControlUnlocked.
    /// </summary>
    public GameObject questionMark;
    public GameObject selecButton;
    public GameObject selectedButton;
    public GameObject unlockButton;
    public GameObject player1GO;
    public GameObject player2GO;
    /// <summary>
    /// Indexed through the fixed mapping in ChangeMeshes, which reaches index 27, so it needs at
    /// least 28 entries; several characters share one mesh and differ only by material.
    /// </summary>
    public GameObject[] meshes;
    /// <summary>
    /// Stands whose material ControlUnlocked sets: player1Base for values below 17 and player2Base
    /// otherwise.
    /// </summary>
    public GameObject player1Base;
    public GameObject player2Base;

    public Material defaultMat;
    /// <summary>
    /// Indexed directly by the enum value of currentChar, 0 to 32, so it needs 33 entries in enum
    /// order; defaultMat is used in place of an entry while its character is locked.
    /// </summary>
    public Material[] mats;

    /// <summary>
    /// Cached in Start from player1GO and player2GO; Select and ChangeAnim drive whichever one
    /// matches the 17 split.
    /// </summary>
    Animator player1Anim;
    Animator player2Anim;

    /// <summary>
    /// Cursor into Char; its int value is what gets saved as "selected" and what indexes mats.
    /// </summary>
    Char currentChar;

    public Text bonusText;

    /// <summary>
    /// Its Animator gets the watchScale trigger when Unlock is pressed without enough bonus.
    /// </summary>
    public GameObject watchButton;

    // Use this for initialization
    void Start() {
        // Fills the balance label first; a missing bonus key shows as 0.
        bonusTextUpdate();

        player1Anim = player1GO.GetComponent<Animator>();
        player2Anim = player2GO.GetComponent<Animator>();

        // All three buttons start hidden, and ButtonControl then shows at most one of them.
        selecButton.SetActive(false);
        selectedButton.SetActive(false);
        unlockButton.SetActive(false);

        // Robber is marked unlocked on first run, and "selected" defaults to 0, which is Robber,
        // so a fresh install always starts with an unlocked, selected character.
        currentChar = Char.Robber;
        if (!PlayerPrefs.HasKey(currentChar.ToString()))
        {
            PlayerPrefs.SetInt(currentChar.ToString(), 1);
        }
        if (!PlayerPrefs.HasKey("selected"))
        {
            PlayerPrefs.SetInt("selected", 0);
        }

        // Runs after the defaults above are written, since all three read PlayerPrefs; ChangeAnim
        // is not called here, so the rig starts in its Animator's default state.
        ChangeMeshes();
        ButtonControl();
        ControlUnlocked();
    }
	
	public void NextButton()
    {
        // Stepping past Tourist (32) gives 33, which is not a named member, so the value is
        // wrapped back to Robber (0).
        currentChar++;
        if (currentChar == Char.Tourist + 1)
        {
            //GERI SARDIR
            currentChar = Char.Robber;
        }
        ChangeMeshes();
        ButtonControl();
        ControlUnlocked();
        // Each step also sets a random animParam value on the active rig.
        ChangeAnim();
    }

    public void BackButton()
    {
        // Moving back from Robber gives -1; instead of wrapping the way NextButton does, this
        // leaves the screen by loading the build index NextScene picks.
        currentChar--;
        if ((int)currentChar < 0)
        {
            Application.LoadLevel(NextScene());
        }
        else
        {
            ChangeMeshes();
            ButtonControl();
            ControlUnlocked();
            ChangeAnim();
        }

    }

    void ChangeMeshes()
    {
        // Every mesh is hidden first so that only the one chosen by the switch below is visible,
        // even when the previous character used a different mesh; on an unknown value none stay
        // visible.
        for (int i = 0; i < meshes.Length; i++)
        {
            meshes[i].SetActive(false);
        }

        // Values 0 to 16 use the player1 rig and 17 to 32 use the player2 rig; the same 17 split
        // is repeated in Select, ControlUnlocked and ChangeAnim.
        if ((int)currentChar < 17)
        {
            player1GO.SetActive(true);
            player2GO.SetActive(false);
        }
        else
        {
            player1GO.SetActive(false);
            player2GO.SetActive(true);
        }

        // Each case turns on one mesh and gives it mats[value] if that character's key is 1,
        // otherwise defaultMat; mesh indices do not follow enum order, so check this table before
        // reordering the meshes array.
        switch ((int)currentChar)
        {
            // Robber takes mats[0] with no unlock check, which matches Start marking Robber
            // unlocked.
            case 0:
                meshes[2].SetActive(true);
                meshes[2].GetComponent<Renderer>().material = mats[0];
                break;

            // BeachBabe shares mesh 13 with Doctor, HouseWife and Waitress; only the material
            // tells them apart.
            case 1:
                meshes[13].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[13].GetComponent<Renderer>().material = mats[1];
                }
                else
                {
                    meshes[13].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 2:
                meshes[0].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[0].GetComponent<Renderer>().material = mats[2];
                }
                else
                {
                    meshes[0].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 3:
                meshes[13].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[13].GetComponent<Renderer>().material = mats[3];
                }
                else
                {
                    meshes[13].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 4:
                meshes[1].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[1].GetComponent<Renderer>().material = mats[4];
                }
                else
                {
                    meshes[1].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            // Hobo reuses mesh 2, the same mesh as Robber.
            case 5:
                meshes[2].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[2].GetComponent<Renderer>().material = mats[5];
                }
                else
                {
                    meshes[2].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 6:
                meshes[13].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[13].GetComponent<Renderer>().material = mats[6];
                }
                else
                {
                    meshes[13].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 7:
                meshes[3].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[3].GetComponent<Renderer>().material = mats[7];
                }
                else
                {
                    meshes[3].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 8:
                meshes[4].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[4].GetComponent<Renderer>().material = mats[8];
                }
                else
                {
                    meshes[4].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 9:
                meshes[5].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[5].GetComponent<Renderer>().material = mats[9];
                }
                else
                {
                    meshes[5].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 10:
                meshes[6].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[6].GetComponent<Renderer>().material = mats[10];
                }
                else
                {
                    meshes[6].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 11:
                meshes[7].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[7].GetComponent<Renderer>().material = mats[11];
                }
                else
                {
                    meshes[7].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 12:
                meshes[8].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[8].GetComponent<Renderer>().material = mats[12];
                }
                else
                {
                    meshes[8].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 13:
                meshes[10].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[10].GetComponent<Renderer>().material = mats[13];
                }
                else
                {
                    meshes[10].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 14:
                meshes[11].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[11].GetComponent<Renderer>().material = mats[14];
                }
                else
                {
                    meshes[11].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 15:
                meshes[12].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[12].GetComponent<Renderer>().material = mats[15];
                }
                else
                {
                    meshes[12].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            // Waitress (16) is the last character shown on the player1 rig.
            case 16:
                meshes[13].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[13].GetComponent<Renderer>().material = mats[16];
                }
                else
                {
                    meshes[13].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            // From Biker (17) on, the player2 rig is the active one, and mesh indices continue
            // from 14.
            case 17:
                meshes[14].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[14].GetComponent<Renderer>().material = mats[17];
                }
                else
                {
                    meshes[14].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 18:
                meshes[16].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[16].GetComponent<Renderer>().material = mats[18];
                }
                else
                {
                    meshes[16].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 19:
                meshes[17].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[17].GetComponent<Renderer>().material = mats[19];
                }
                else
                {
                    meshes[17].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 20:
                meshes[18].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[18].GetComponent<Renderer>().material = mats[20];
                }
                else
                {
                    meshes[18].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 21:
                meshes[19].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[19].GetComponent<Renderer>().material = mats[21];
                }
                else
                {
                    meshes[19].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 22:
                meshes[20].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[20].GetComponent<Renderer>().material = mats[22];
                }
                else
                {
                    meshes[20].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            // Grandpa uses mesh 26, the same mesh as ShopKeeper in case 31.
            case 23:
                meshes[26].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[26].GetComponent<Renderer>().material = mats[23];
                }
                else
                {
                    meshes[26].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 24:
                meshes[22].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[22].GetComponent<Renderer>().material = mats[24];
                }
                else
                {
                    meshes[22].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 25:
                meshes[23].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[23].GetComponent<Renderer>().material = mats[25];
                }
                else
                {
                    meshes[23].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 26:
                meshes[24].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[24].GetComponent<Renderer>().material = mats[26];
                }
                else
                {
                    meshes[24].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            // Nerd and Prisoner both use mesh 21 and differ only by mats[27] versus mats[28].
            case 27:
                meshes[21].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[21].GetComponent<Renderer>().material = mats[27];
                }
                else
                {
                    meshes[21].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 28:
                meshes[21].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[21].GetComponent<Renderer>().material = mats[28];
                }
                else
                {
                    meshes[21].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 29:
                meshes[15].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[15].GetComponent<Renderer>().material = mats[29];
                }
                else
                {
                    meshes[15].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 30:
                meshes[25].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[25].GetComponent<Renderer>().material = mats[30];
                }
                else
                {
                    meshes[25].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 31:
                meshes[26].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[26].GetComponent<Renderer>().material = mats[31];
                }
                else
                {
                    meshes[26].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            case 32:
                meshes[27].SetActive(true);
                if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
                {
                    meshes[27].GetComponent<Renderer>().material = mats[32];
                }
                else
                {
                    meshes[27].GetComponent<Renderer>().material = defaultMat;
                }
                break;

            // Reached only if currentChar leaves 0 to 32; all meshes are already hidden, so
            // nothing is shown and only a log line marks the case.
            default:
                Debug.Log("ERROR");
                break;
        }
    }

    /// <summary>
    /// Shows exactly one of the three buttons, by priority: selected, then unlocked, then locked.
    /// If the character's stored value is neither 0 nor 1, no branch runs and the buttons keep
    /// their previous state.
    /// </summary>
    void ButtonControl()
    {
        // Checked first so the selected character shows Selected even though it is also unlocked;
        // for example, with selected = 5, visiting Hobo shows only the Selected button.
        if ((int)currentChar == PlayerPrefs.GetInt("selected")) //BU KARAKTER SECILI MI
        {
            selecButton.SetActive(false);       //SELECT NORMAL BUTONU KAPAT
            selectedButton.SetActive(true);     //SELECTED BUTONU AC
            unlockButton.SetActive(false);      //KILITLI BUTONU KAPAT
        }
        else if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)  //KILIT ACIK
        {
            selecButton.SetActive(true);     //NORMAL SELECT BUTONU AC
            selectedButton.SetActive(false);    //SELECTED BUTONU KAPAT
            unlockButton.SetActive(false);      //KILIT BUTONU KAPAT
        }
        else if (PlayerPrefs.GetInt(currentChar.ToString()) == 0)  //KILIT KAPALIYSA
        {
            selecButton.SetActive(false);    //NORMAL SELECT BUTONU KAPAt
            selectedButton.SetActive(false);    //SELECTED BUTONU KAPAT
            unlockButton.SetActive(true);       //KILIT BUTONU AC
        }
    }
    /// <summary>
    /// Persists the current character as the chosen one and sets animParam 3 on its rig;
    /// ButtonControl then swaps Select for Selected. No unlock key is read here, but ButtonControl
    /// shows the Select button only for unlocked characters that are not already selected.
    /// </summary>
    public void Select()
    {
        PlayerPrefs.SetInt("selected", (int)currentChar);
        if ((int)currentChar < 17)
        {
            player1Anim.SetInteger("animParam", 3);
        }
        else
        {
            player2Anim.SetInteger("animParam", 3);
        }
        
        ButtonControl();
        ControlUnlocked();
    }
    /// <summary>
    /// Costs 100 bonus: with a balance of 250 the key drops to 150, the label is refreshed and the
    /// character's key becomes 1, and the three refresh calls then show Select, apply the real
    /// material and hide the question mark. With less than 100, nothing is stored and only the
    /// watch button's watchScale trigger fires.
    /// </summary>
    public void Unlock()
    {
        if (PlayerPrefs.GetInt("bonus")>=100)
        {
            PlayerPrefs.SetInt("bonus", PlayerPrefs.GetInt("bonus") - 100);
            bonusTextUpdate();
            PlayerPrefs.SetInt(currentChar.ToString(), 1);
            ButtonControl();
            ChangeMeshes();
            ControlUnlocked();

        }
        else
        {
            watchButton.GetComponent<Animator>().SetTrigger("watchScale");
        }
    }

    /// <summary>
    /// Mirrors the unlock key on the stand: an unlocked character puts its own mats entry on the
    /// active rig's base and hides the question mark, while a locked one gets defaultMat and the
    /// question mark. Only the active rig's base is touched, so the other keeps its last material.
    /// </summary>
    void ControlUnlocked()
    {
        if (PlayerPrefs.GetInt(currentChar.ToString()) == 1)
        {
            //UNLOCKEDTIR
            //SORU ISARETI YOK
            questionMark.SetActive(false);
            if ((int)currentChar < 17)
            {
                player1Base.GetComponent<Renderer>().material = mats[(int)currentChar];
            }
            else
            {
                player2Base.GetComponent<Renderer>().material = mats[(int)currentChar];
            }
         }
        else
        {
            //kILITLI
            //SORU ISARETI VAR
            questionMark.SetActive(true);
            if ((int)currentChar < 17)
            {
                player1Base.GetComponent<Renderer>().material = defaultMat;
            }
            else
            {
                player2Base.GetComponent<Renderer>().material = defaultMat;
            }
         }
    }

    /// <summary>
    /// Uses the same random choice as leaving through BackButton, so the loaded build index can
    /// vary between calls.
    /// </summary>
    public void ToGame()
    {
        Application.LoadLevel(NextScene());
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so animParam gets 0 to 7; 3 is
    /// also the value Select sets.
    /// </summary>
    void ChangeAnim()
    {
        if ((int)currentChar < 17)
        {
            player1Anim.SetInteger("animParam", Random.Range(0, 8));
        }
        else
        {
            player2Anim.SetInteger("animParam", Random.Range(0, 8));
        }
    }

    /// <summary>
    /// Public hook for a UI button that only forwards to a static call; bonusTextUpdate is public,
    /// so other code can refresh the balance label.
    /// </summary>
    public void RewardShow()
    {
        ReklamHeyzap.RewardGoster();
    }

    public void bonusTextUpdate()
    {
        bonusText.text = PlayerPrefs.GetInt("bonus").ToString();
    }

    /// <summary>
    /// Random.Range(0, 5) gives a build index from 0 to 4, and 1 is remapped to 0, so the result is
    /// 0, 2, 3 or 4, with 0 at 2 in 5 and each of the others at 1 in 5.
    /// </summary>
    private int NextScene()
    {
        int scene = Random.Range(0, 5);
        if(scene == 1)
        {
            scene = 0;
        }
        return scene;
    }

    /// <summary>
    /// Order is stored data: the int value is saved under "selected", indexes mats, picks the
    /// switch case and sets the 17 rig split, while each name is the PlayerPrefs key for that
    /// character's unlock state. Renaming or reordering members changes what saved data means, and
    /// Tourist must stay last for NextButton's wrap.
    /// </summary>
    enum Char
    {
        Robber,
        BeachBabe,
        BusinessMan,
        Doctor,
        FireFighter,
        Hobo,
        HouseWife,
        Pimp,
        Police,
        Prostitute,
        Punk,
        RiotCop,
        RoadWorker,
        Sheriff,
        StreetMan,
        Trucker,
        Waitress,
        Biker,
        Cheerleader,
        Clown,
        Emo,
        Footballer,
        Grandma,
        Grandpa,
        Hippie,
        Luchador,
        Mountie,
        Nerd,
        Prisoner,
        Racer,
        Runner,
        ShopKeeper,
        Tourist
    }
    

    //robber                0 
    //beachbabe             1
    //businessman           2
    //doctor                3
    //firefighter           4
    //hobo                  5
    //housewife             6
    //pimp                  7
    //police                8
    //prostitude            9
    //punk                  10
    //riotcop               11
    //roadworker            12
    //sheriff               13
    //streetman             14
    //trucker               15
    //waitress              16
    //biker                 17
    //cheeerleader          18
    //clown                 19
    //emo                   20
    //footballer            21
    //grandma               22
    //grandpa               23
    //hippie                24
    //luchador              25
    //mountie               26
    //nerd                  27
    //prisoner              28
    //racer                 29
    //runner                30
    //shopkeeper            31
    //tourist               32

}
