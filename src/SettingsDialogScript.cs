using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SmartLocalization;

/// <summary>
/// This class controls the behaviours of the components on the settings dialog box
/// and corresponding settings dialog animation work with this script.
/// </summary>
public class SettingsDialogScript : MonoBehaviour {

  public GameObject musicButton;                // The music button on the dialog box
  public GameObject soundButton;                // The sound button on the dialog box
  public GameObject backButton;                 // The back button on the dialog box
  public GameObject langButton;                 // The change language butotn on the dialog box
  public Sprite musicOnSprite;                  // Sprite images to use when music is active
  public Sprite musicOffSprite;                 // Sprite images to use when music is not active
  public Sprite soundOnSprite;                  // Sprite images to use when sound is active
  public Sprite soundOffSprite;                 // Sprite images to use when sound is not active
    
  Animator anim ;                               // Animator component of this gameobject, corresponding animation control component
  Preferences prefs ;                           // Preferences class
    
  // Use this for initialization
  void Start () {
    this.anim = this.GetComponent <Animator> (); 
    // If no object has the Preferences tag, this throws at once. prefs ends up null only when the
    // tagged object has no Preferences component.
    this.prefs = (Preferences)GameObject
        .FindWithTag("Preferences").GetComponent(typeof(Preferences)); // finding Preferences script on the tagged object
    // setMusicAndSoundSprites reads prefs without a null check, so Start needs prefs to be set
    // here.
    setMusicAndSoundSprites();                  // Starting Settings dialog tweak
    setBackButtonTextAndState();
  }
    

    // Opens the settings dialog box
    // Also plays the animation and the sound effect
    public void Open() {
        
        // If any other dialog box is active, cancel the selected action
        if( ! DialogManagerScript.IsDialogOpenable() )
        {
            return ;
        }

        DialogManagerScript.SetVisible () ;
        this.anim.Play ("SettingsDialogOpen");
        AudioController.PlayDialogOpenS();       // Play sound effect if developer made a choice to play it.
    }


    // Closes the settings dialog box
    // Also plays the animation and the sound effect
    public void Close() {
        DialogManagerScript.SetInvisible();
        this.anim.Play ("SettingsDialogClose");
        AudioController.PlayDialogCloseS();       // Play sound effect if developer made a choice to play it.
    }
    

    // Handles on/off actions for music in the game
    public void OnOffMusic()
    {
        // If settings dialog could not load the preferences properly, do nothing
        if (this.prefs == null)
        {
            return;
        }

        // Set on/off settings according to preferences object
        if( this.prefs.isMusicOn )
        {
            // The button image is updated only by setMusicAndSoundSprites, which runs after Save
            // below.
            this.prefs.isMusicOn = false;                 //  Music will be turned off, button image will change to music off image
            AudioController.PlayButtonNegativeS();       //  Play a 'music has turned off' sound effect
        }
        else
        {
            this.prefs.isMusicOn = true;                  //  Music will be turned on, button image will change to music on image
            AudioController.PlayButtonPositiveS();       //  Play a 'music has turned on' sound effect
        }

        this.prefs.Save();                                  //  Save changes to preferences object
        setMusicAndSoundSprites();                   //  Set Music and sound sprites     
        
    }

    // Handles on/off actions for sound in the game
    public void OnOffSound() {

        // If settings dialog could not load the preferences properly, do nothing
        if( this.prefs == null)
        {
            return;
        }

        // Set on/off settings according to preferences object
        if( this.prefs.isSoundOn )
        {
            // Turning sound off plays no effect. Only turning it on plays one, after the flag is
            // set.
            this.prefs.isSoundOn = false;       // turn off the sound, show the button as closed
        }
        else
        {
            this.prefs.isSoundOn = true;        // turn on the sound, show the button as opened
            AudioController.PlayButtonPositiveS();  // produce appropriate sound
        }

        this.prefs.Save();
        this.setMusicAndSoundSprites();             // Set Music and sound sprites
    }

    /// <summary>
    /// Handles the on back button click.
    /// </summary>
    public void BackButtonClick() {
        // The dialog is marked invisible before the scene check. In scene 0, Close marks it
        // invisible a second time. For build indexes above 2, no scene change happens.
        DialogManagerScript.SetInvisible();                          
        AudioController.PlayButtonPositiveS();
        // Build indexes are 0 main menu, 1 level chooser and 2 level, so they must match the Build
        // Settings order.
        if (SceneManager.GetActiveScene().buildIndex == 0)                      // In MainMenu, just close the dialog
            this.Close();
        else if (SceneManager.GetActiveScene().buildIndex == 1)                 // When in level chooser scene then "go to options to main menu"
            GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().LoadScene(0);
        else if (SceneManager.GetActiveScene().buildIndex == 2)                 // In a level, go to level chooser
            GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().LoadScene(1);

    }

    
    // Sets music and sound icon state according to saved states in preferences
    private void setMusicAndSoundSprites () {
       
       if( this.prefs.isMusicOn )
       {
         this.musicButton.GetComponent<Image>().sprite = this.musicOnSprite;
       }
       else
       {
         this.musicButton.GetComponent<Image>().sprite = this.musicOffSprite;
       }

       if( this.prefs.isSoundOn )
       {
            this.soundButton.GetComponent<Image>().sprite = this.soundOnSprite;
       }
       else
       {
            this.soundButton.GetComponent<Image>().sprite = this.soundOffSprite;
       }
    }

    /// <summary>
    /// Setup information related to go back button if there are any
    /// </summary>
    private void setBackButtonTextAndState() {
        // Uses the same build index mapping as BackButtonClick. Each branch needs a TextMesh among
        // the back button's children.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            backButton.SetActive(false);
        }
        else if (SceneManager.GetActiveScene().buildIndex == 1)
        {

            backButton.GetComponentInChildren<TextMesh>().text = 
                LanguageManager.Instance.GetTextValue("menuye");
            langButton.SetActive(false);
            
        }
        else if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            backButton.GetComponentInChildren<TextMesh>().text = 
                LanguageManager.Instance.GetTextValue("haritaya");
            langButton.SetActive(false);
        }
    }

    public void nextLangButtonClick() {
        var instance = LanguageManager.Instance;
        var l = instance.GetSupportedLanguages();
        // idx is -1 when the current culture is not in the supported list. The next branch then
        // moves to l[0].
        var idx = l.IndexOf(instance.CurrentlyLoadedCulture);
        // Wraps from last to first: with 3 languages, index 2 goes to index 0.
        if( idx == l.Count - 1) {
            var lng = l[0];
            langButton.GetComponentInChildren<TextMesh>().text = lng.nativeName;
            instance.ChangeLanguage(lng);
            // The language code is only stored in prefs here and is persisted by the Save after
            // the branch.
            prefs.langCode = lng.languageCode;
        } else {
            var lng = l[idx + 1];
            langButton.GetComponentInChildren<TextMesh>().text = lng.nativeName;
            instance.ChangeLanguage(lng);
            prefs.langCode = lng.languageCode;
        }
        prefs.Save();
    }

    public void prevLangButtonClick() {
        var instance = LanguageManager.Instance;
        var l = instance.GetSupportedLanguages();
        // The current culture must be in the list. An idx of -1 skips the wrap below, and idx - 1
        // becomes -2, which is out of range.
        var idx = l.IndexOf(instance.CurrentlyLoadedCulture);
        // Wraps from first to last: with 3 languages, index 0 goes to index 2.
        if( idx == 0) {
            var lng = l[l.Count - 1];
            langButton.GetComponentInChildren<TextMesh>().text = lng.nativeName;
            instance.ChangeLanguage(lng);
            prefs.langCode = lng.languageCode;
        } else {
            var lng = l[idx - 1];
            langButton.GetComponentInChildren<TextMesh>().text = lng.nativeName;
            instance.ChangeLanguage(lng);
            prefs.langCode = lng.languageCode;
        }
        prefs.Save();
    }
}
