/*
 * Runs the brick level editor. Color buttons choose a brick prefab and its index, and grid Cells
 * hold the placed bricks. Saving writes each occupied cell as index, x, y and power-up index,
 * separated by slashes, and posts it to a web server with the author and level name. Loading posts
 * a name, reads the same format back and finds each brick's cell by a physics point test at the
 * stored position. The load menu fetches the level list and creates one button per entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System;
using System.Globalization;
using System.Text;
using Facebook.Unity;

public class LevelEditorManager : MonoBehaviour {

    private UploadImage uploadImage;

    public GameObject saveMenu;

    public GameObject loadMenu;

    public Button levelLoader;

    public Text savingErrorText;

    public InputField inputField;

    public string LoadName;

    public GameObject Red;
    public GameObject Orange;
    public GameObject Yellow;
    public GameObject LightGreen;
    public GameObject Green;
    public GameObject LightBlue;
    public GameObject Blue;
    public GameObject Pink;
    public GameObject Purple;
    public GameObject White;
    public GameObject Black;
    public GameObject Silver;
    public GameObject Gold;
    public GameObject Selected;

    /// <summary>
    /// Index that matches Selected; ChangeSelected sets it and PlaceBrick returns it, while 0 marks
    /// an empty cell in SaveLevel and CleanGrid.
    /// </summary>
    int objectIndex;

    public bool eraserSelected = false;

    /// <summary>
    /// Collected once in Start and shared by SaveLevel and CleanGrid.
    /// </summary>
    Cell[] Cells;

    //Facebook user data
    string UserID;
    string AuthorName;
    string LevelName;
    string LevelString;

    //URL Server
    string db_url = "https://levels.example/leveldb/";

    // Start is called before the first frame update
    void Start()
    {

        Cells = FindObjectsOfType<Cell>();

        // The flag is cleared right after the load starts, so this request is handled once.
        if (PersistentCustomLevelVar.PersistentCLV.isLoadingLevel)
        {
            StartCoroutine(LoadLevel(PersistentCustomLevelVar.PersistentCLV.levelName));
            PersistentCustomLevelVar.PersistentCLV.isLoadingLevel = false;
        }

        uploadImage = FindObjectOfType<UploadImage>();   
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Replaces the cell's existing brick with a copy of Selected and returns the current index for
    /// the caller to store. Only the first child is removed, so a cell is expected to hold at most
    /// one brick.
    /// </summary>
    public int PlaceBrick(Vector3 position,Transform cellTransform)
    {
        if (cellTransform.childCount > 0)
        {
            Destroy(cellTransform.GetChild(0).gameObject);
        }

        Instantiate(Selected, position, Quaternion.identity, cellTransform);

        return objectIndex;
    }

    public void OpenSaveOptions()
    {
        saveMenu.SetActive(true);
    }

    public void CloseSaveOptions()
    {
        saveMenu.SetActive(false);
    }

    public void SaveL()
    {
        // The signed-in user's id and name are read at click time, before the coroutine starts.
        UserID = AccessToken.CurrentAccessToken.UserId;
        AuthorName = FacebookManager.Instance.FBName;
        LevelName = inputField.text.ToString();
        GoogleMobileAdsManager.Instance.HideBanner();
        StartCoroutine(SaveLevel(LevelName));
    }

    IEnumerator SaveLevel(string levelName)
    {
        // Both checks run before any request: a name under four characters, or fewer than ten
        // bricks, shows a message and sends nothing.
        if (levelName.Length<4)
        {
            savingErrorText.text = "level name is too short";
            savingErrorText.gameObject.SetActive(true);
            yield break;
        }

        // scan all the cells for bricks and add to the string

        int bricksCount = 0;

        StringBuilder sb = new StringBuilder(string.Empty);

        foreach (Cell cell in Cells)
        {
            if (cell.objectIndex != 0)
            {
                bricksCount++;

                // For example, index 3 at (1.5, -2) with power-up 0 appends 3,1.5,-2,0/; the
                // invariant culture keeps the decimal separator a period so LoadLevel can parse it
                // back.
                sb.Append(cell.objectIndex);
                sb.Append(",");
                sb.Append(cell.transform.position.x.ToString(CultureInfo.InvariantCulture));
                sb.Append(",");
                sb.Append(cell.transform.position.y.ToString(CultureInfo.InvariantCulture));
                sb.Append(",");
                sb.Append(cell.powerUpIndex);
                sb.Append("/");

            }
        }

        if (bricksCount<10)
        {
            savingErrorText.text = "not enough bricks to save!";
            savingErrorText.gameObject.SetActive(true);
            yield break;
        }

        LevelString = sb.ToString ();
        LevelName = levelName;

        WWWForm form = new WWWForm();
        
        form.AddField("AuthorName", AuthorName);
        form.AddField("LevelName", LevelName);
        form.AddField("UserID", UserID);
        form.AddField("LevelString", LevelString);
        var webRequest = new WWW(db_url + "SaveLevel.php", form);

        yield return webRequest;
        // A reply of 1 closes the save menu and uploads the level picture, and a reply of 0
        // reports that the name is taken; any other reply leaves the screen unchanged.
        if (webRequest.text == "1")
        {
            saveMenu.SetActive(false);
            uploadImage.UploadPicture(levelName);
        }
        else if (webRequest.text == "0")
        {
            savingErrorText.text = "level name in use";
            savingErrorText.gameObject.SetActive(true);
        }

    }

    public void OLM()
    {
        StartCoroutine(OpenLoadMenu());
    }

    /// <summary>
    /// Each non-empty slash-separated entry of the list becomes one button labeled with its first
    /// comma field, placed 3 units further along x than the previous one.
    /// </summary>
    IEnumerator OpenLoadMenu()
    {
        float x = 0f;
        float y = 0f;
        float z = 0f;

        loadMenu.SetActive(true);
        // The rows of an earlier opening are replaced by the list read now.
        foreach (Transform oldRow in loadMenu.transform)
            if (oldRow.Find("LevelName") != null) Destroy(oldRow.gameObject);

        var webRequest = new WWW(db_url + "LoadLevelList.php");

        yield return webRequest;

        string[] dividoEcho = webRequest.text.Split('/');
        foreach (string levelData in dividoEcho)
        {
            if (levelData != string.Empty && levelData != null)
            {
                //Produce Buttons with total number of levels
                string[] thisLevelsData = levelData.Split(',');
                Button levelButton = Instantiate(levelLoader, new Vector3(x, y, z), Quaternion.identity, loadMenu.transform);
                levelButton.transform.localScale = new Vector3(1, 1, 1);
                var levelNameTransform = levelButton.transform.Find("LevelName");
                Text buttonText = levelNameTransform.GetComponent<Text>();
                buttonText.text = thisLevelsData[0];

                x = x + 3f;

            }

        }
    }



    /// <summary>
    /// Takes the label of the clicked list button as the level name, closes the menu and loads that
    /// level.
    /// </summary>
    public void LoadLevelName(Text levelname)
    {

        loadMenu.SetActive(false);
        LoadName = levelname.text.ToString();

        LoadL();
    }

    public void LoadL()
    {
        StartCoroutine(LoadLevel(LoadName));
    }

    IEnumerator LoadLevel(string loadLevelName)
    {
        // create 2d physics cast at the brick positions and pick the cells to place the bricks

        CleanGrid();

        WWWForm form = new WWWForm();
        form.AddField("LevelName", loadLevelName);
        var webRequest = new WWW(db_url + "LoadLevel.php", form);

        yield return webRequest;

        string[] dividoEcho = webRequest.text.Split('/');
        foreach (string bricksData in dividoEcho)
        {
            string[] thisBricksData = bricksData.Split(',');
            // Entries with fewer than three fields, such as the empty one after the final slash,
            // are skipped; the power-up field is not read here.
            if (thisBricksData.Length < 3) continue;

            Vector3 brickPosition = new Vector3(float.Parse(thisBricksData[1], CultureInfo.InvariantCulture), float.Parse(thisBricksData[2], CultureInfo.InvariantCulture), 0);
            // The target cell is whichever collider lies at the stored position, so saved
            // positions must fall inside a cell's collider.
            Collider2D brickCell = Physics2D.OverlapPoint(brickPosition);

            Instantiate(GetBrick(thisBricksData[0]), brickPosition, Quaternion.identity, brickCell.gameObject.transform);
            // Restoring objectIndex makes the loaded brick count again in a later save.
            brickCell.gameObject.GetComponent<Cell>().objectIndex = int.Parse(thisBricksData[0]);

        }

    }

    /// <summary>
    /// Maps a color name to its prefab and to an index from 1 to 13, the same numbering GetBrick
    /// reads back. An unknown name still turns the eraser off but keeps the previous selection.
    /// </summary>
    public void ChangeSelected(string color)
    {
        eraserSelected = false;

        if (color == "Red")
        {
            Selected = Red;
            objectIndex = 1;
        }
        else if (color == "Orange")
        {
            Selected = Orange;
            objectIndex = 2;
               
        }
        else if (color == "Yellow")
        {
            Selected = Yellow;
            objectIndex = 3;
        }
        else if (color == "LightGreen")
        {
            Selected = LightGreen;
            objectIndex = 4;
        }
        else if (color == "Green")
        {
            Selected = Green;
            objectIndex = 5;
        }
        else if (color == "LightBlue")
        {
            Selected = LightBlue;
            objectIndex = 6;
        }
        else if (color == "Blue")
        {
            Selected = Blue;
            objectIndex = 7;
        }
        else if (color == "Purple")
        {
            Selected = Purple;
            objectIndex = 8;
        }
        else if (color == "Pink")
        {
            Selected = Pink;
            objectIndex = 9;
        }
        else if (color == "Black")
        {
            Selected = Black;
            objectIndex = 10;
        }
        else if (color == "White")
        {
            Selected = White;
            objectIndex = 11;
        }
        else if (color == "Silver")
        {
            Selected = Silver;
            objectIndex = 12;
        }
        else if (color == "Gold")
        {
            Selected = Gold;
            objectIndex = 13;
        }
    }

    public void SelectEraser()
    {
        eraserSelected = true;
    }

    /// <summary>
    /// Removes the first child of each occupied cell and resets its index to 0; cells with no
    /// children keep their index as it is.
    /// </summary>
    public void CleanGrid()
    {
        foreach (Cell cell in Cells)
        {
            if (cell.transform.childCount>0)
            {
                Destroy(cell.transform.GetChild(0).gameObject);
                cell.objectIndex = 0;
            }

        }
    }

    public void PlayTest()
    {
        //guarda el nombre del nivel en la varia
        PersistentCustomLevelVar.PersistentCLV.levelName = "test";
        SceneManager.LoadScene("CustomLevel");
    }

    /// <summary>
    /// Reverses ChangeSelected's numbering; any string other than 1 to 13 returns null.
    /// </summary>
    private GameObject GetBrick(string brickIndex)
    {
        if (brickIndex=="1")
        {
            return Red;
        }
        else if (brickIndex == "2")
        {
            return Orange;
        }
        else if (brickIndex == "3")
        {
            return Yellow;
        }
        else if (brickIndex == "4")
        {
            return LightGreen;
        }
        else if (brickIndex == "5")
        {
            return Green;
        }
        else if (brickIndex == "6")
        {
            return LightBlue;
        }
        else if (brickIndex == "7")
        {
            return Blue;
        }
        else if (brickIndex == "8")
        {
            return Purple;
        }
        else if (brickIndex == "9")
        {
            return Pink;
        }
        else if (brickIndex == "10")
        {
            return Black;
        }
        else if (brickIndex == "11")
        {
            return White;
        }
        else if (brickIndex == "12")
        {
            return Silver;
        }
        else if (brickIndex == "13")
        {
            return Gold;
        }
        return null;
    }

    public void GoToShowcase()
    {
        // The banner is hidden before the scene change, as it is in SaveL before saving.
        GoogleMobileAdsManager.Instance.HideBanner();
        SceneManager.LoadScene("Showcase");
    }
}
