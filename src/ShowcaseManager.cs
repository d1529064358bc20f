/*
 * Runs the browser screen for shared custom levels. Start fetches the level list from the server,
 * and GetLevels builds one button per record inside scoreScrollList, each starting DownloadPicture
 * for its thumbnail. Choosing a button fills the levelDetails panel through LoadLevelDetails,
 * which also stores the lowercase level name that LikeL posts with the Facebook user id. The load
 * and edit methods pass the chosen name to the next scene through PersistentCustomLevelVar before
 * switching scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class ShowcaseManager : MonoBehaviour
{
    private LevelManager levelManager;
    public GameObject levelDetails;
    public GameObject recuadro;
    public GameObject scoreScrollList;
    public ScrollRect scrollRect;
    public Button levelLoader;
    private string levelName;
    private AudioCentral AudioCentr;
    private string LoadName;
    private string db_url = "https://levels.example/wbbdb/";
    private string photos_url = "http://levels.example/upload/";
    // Start is called before the first frame update
    void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
        StartCoroutine(GetLevels());
        AudioCentr = FindObjectOfType<AudioCentral>();
        GoogleMobileAdsManager.Instance.HideBanner();
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator GetLevels()
    {
        WWW webRequest = new WWW(db_url + "LoadLevelList.php");
        yield return webRequest;
        string levelListText = webRequest.text;
        // The reply is records separated by '/' with comma-separated fields; field 0 is the name,
        // 2 the likes and 3 the author, so each non-empty record needs at least four fields or the
        // indexing below throws.
        string[] divido = levelListText.Split('/');
        int j = 0;

        foreach (string ech in divido)
        {
            // Skips the empty pieces Split leaves, such as the one after a trailing '/'.
            if (ech != "" && ech != null)
            {
                string[] dividoEcho = ech.Split(',');
                Button b = Instantiate(levelLoader);
                // Setting parent keeps the world scale, so the local scale is reset to 1 to take
                // the list's own scale.
                b.transform.parent = scoreScrollList.transform;
                b.transform.localScale = new Vector3(1, 1, 1);

                Transform tLevelName = b.transform.Find("LevelName");
                Text tNameT = tLevelName.GetComponent<Text>();
                tNameT.text = dividoEcho[0];
                string levelname = dividoEcho[0].ToString();

                Transform tLevelAuthor = b.transform.Find("LevelAuthor");
                Text tAuthorT = tLevelAuthor.GetComponent<Text>();
                tAuthorT.text = dividoEcho[3];

                Transform tLevelLikes = b.transform.Find("LevelLikes");
                Text tLikesT = tLevelLikes.GetComponent<Text>();
                tLikesT.text = dividoEcho[2];

                Image tImage = b.GetComponent<Image>();

                // Spaces become %20 only for the picture URL; the button text keeps the original
                // name.
                levelname = levelname.Replace(" ", "%20");
                StartCoroutine(DownloadPicture(photos_url + levelname + ".png", tImage));
                j++;
            }

        }

        // Buttons sit three to a row, so this is rows rounded up: 7 levels give (7 + 2) / 3 = 3
        // rows and 720 extra units of height.
        int roundI = (j + 2) / 3;
        scoreScrollList.GetComponent<RectTransform>().sizeDelta += new Vector2(0, roundI * 240);
        // 1 scrolls the list to its top.
        scrollRect.verticalNormalizedPosition = 1;
    }

    IEnumerator DownloadPicture(string url, Image imageToDisplay)
    {
        WWW www = new WWW(url);
        yield return www;

        // Each read of www.texture makes a new texture, so it is read once and destroyed after use.
        Texture2D downloaded = www.texture;
        Texture2D texture = new Texture2D(downloaded.width, downloaded.height, TextureFormat.DXT1, false);
        www.LoadImageIntoTexture(texture);
        Destroy(downloaded);
        Rect rec = new Rect(0, 0, texture.width, texture.height);
        // Pivot at the centre, 100 pixels per unit.
        Sprite spriteToUse = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 100);
        imageToDisplay.sprite = spriteToUse;
        www.Dispose();
        www = null;
    }

    public void LoadLevelDetails(Button levelParameters)
    {
        Transform tLevelName = levelDetails.transform.Find("LevelName");
        Text tNameT = tLevelName.GetComponent<Text>();

        Transform tLevelAuthor = levelDetails.transform.Find("LevelAuthor");
        Text tAuthorT = tLevelAuthor.GetComponent<Text>();

        Transform tLevelLikes = levelDetails.transform.Find("LevelLikes");
        Text tLikesT = tLevelLikes.GetComponent<Text>();

        Transform tLevelImage = levelDetails.transform.Find("LevelImage");
        Image tImage = tLevelImage.GetComponent<Image>();
        // Everything is copied from the clicked button's children, so a button must keep the
        // LevelName, LevelAuthor and LevelLikes children that GetLevels filled.
        tImage.sprite = levelParameters.GetComponent<Image>().sprite;
        tNameT.text = levelParameters.transform.Find("LevelName").GetComponent<Text>().text.ToString().ToLower();
        // Kept lowercase for LikeL, which sends it as the level to like.
        levelName = levelParameters.transform.Find("LevelName").GetComponent<Text>().text.ToString().ToLower();
        tAuthorT.text = levelParameters.transform.Find("LevelAuthor").GetComponent<Text>().text.ToString().ToLower();
        tLikesT.text = levelParameters.transform.Find("LevelLikes").GetComponent<Text>().text.ToString();

        levelDetails.SetActive(true);
    }

    public void CloseLevelDetails()
    {
        levelDetails.SetActive(false);
    }

    public void LoadCustomLevel(Text levelname)
    {
        AudioCentr.PlaySound("ButtonClick");
        // PersistentCustomLevelVar.PersistentCLV carries the name into the CustomLevel scene
        // loaded next.
        PersistentCustomLevelVar.PersistentCLV.levelName = levelname.text.ToString();
        SceneManager.LoadScene("CustomLevel");
    }

    public void EditCustomLevel(Text levelname)
    {
        AudioCentr.PlaySound("ButtonClick");
        PersistentCustomLevelVar.PersistentCLV.levelName = levelname.text.ToString();
        // Unlike LoadCustomLevel, this also sets isLoadingLevel before the editor scene loads;
        // LoadLevelEditor sets neither field.
        PersistentCustomLevelVar.PersistentCLV.isLoadingLevel = true;
        SceneManager.LoadScene("LevelEditor");
    }

    public void LoadLevelEditor()
    {
        AudioCentr.PlaySound("ButtonClick");
        SceneManager.LoadScene("LevelEditor");
    }

    public void GoToStartMenu()
    {
        AudioCentr.PlaySound("ButtonClick");
        SceneManager.LoadScene("Start Menu");
    }

    public void LikeLevel()
    {
        StartCoroutine(LikeL());
    }

    IEnumerator LikeL()
    {
        WWWForm form = new WWWForm();
        // A like counts for the signed-in player; without one there is nobody to count it for.
        if (AccessToken.CurrentAccessToken == null) yield break;
        string UserID = AccessToken.CurrentAccessToken.UserId;
        form.AddField("UserID", UserID);
        form.AddField("LevelName", levelName);
        // The reply is not read, so the likes shown on screen do not change here.
        WWW webRequest = new WWW(db_url + "LevelLikes.php", form);
        yield return webRequest;
    }
}
