using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds a player-made level from the server's reply, placing the bricks under brickContainer.
/// </summary>
public class CustomLevelLoader : MonoBehaviour
{
    public GameObject RedBrick;
    public GameObject OrangeBrick;
    public GameObject YellowBrick;
    public GameObject LightGreenBrick;
    public GameObject GreenBrick;
    public GameObject LightBlueBrick;
    public GameObject BlueBrick;
    public GameObject PinkBrick;
    public GameObject PurpleBrick;
    public GameObject WhiteBrick;
    public GameObject BlackBrick;
    public GameObject SilverBrick;
    public GameObject GoldBrick;
    public GameObject brickContainer;
    private string loadName;
    private LevelManager levelManager;
    private readonly string db_url = "http://levels.example/wbbdb/";

    private void Awake()
    {
        levelManager = FindObjectOfType<LevelManager>();

        // Cleared on wake so the level counts as loaded only after a brick is placed.
        levelManager.isLevelLoaded = false;
    }

    void Start()
    {
        // The name comes from the persistent object carried over from the previous scene, and
        // loading starts at once.
        loadName = PersistentCustomLevelVar.PersistentCLV.levelName;

        LoadL(); //Una vez instanciado el panel, carga solo el nivel
    }

    void Update()
    {
    }

    // Esta es usada por el botón de la escena Editor, no por el panel instanciado (está al revés. El panel llama a LoadL, que llama a LoadLevel)
    public void PlayCustomLevel()
    {
    }

    IEnumerator LoadCustomLevel()
    {
        yield return new WaitForSeconds(1);
    }

    // Este método es solo llamado por el botón
    public void LoadLevelName(Text levelname)
    {
        loadName = "" + levelname.text;

        LoadL();
    }

    // Este es quien llama a LoadLevel con el loadName actual
    public void LoadL()
    {
        StartCoroutine(LoadLevel(loadName));
    }

    /// <summary>
    /// Posts the name as the "LevelName" form field and waits for the reply.
    /// </summary>
    IEnumerator LoadLevel(string loadLevelName)
    {
        WWWForm form = new WWWForm();
        form.AddField("LevelName", loadLevelName);
        WWW webRequest = new WWW(db_url + "LoadLevel.php", form);
        yield return webRequest;

        // The reply holds records separated by '/', each "brickIndex,x,y" with '.' decimals. For
        // example "3,1.5,4" puts a yellow brick at (1.5, 4). A record without all three fields (an
        // empty reply, a trailing '/') is skipped.
        string[] dividoEcho = webRequest.text.Split('/');
        webRequest.Dispose();

        // Obtenidos, para cada grupo (Brick, X, Y) en cada URL, almaceno como variables
        // y creo un objeto nuevo en esas Posiciones, con el color "Brick"
        foreach (string bricksData in dividoEcho)
        {
            string[] lvlPeace = bricksData.Split(',');
            if (lvlPeace.Length < 3) continue;

            Instantiate(
                GetBrick(lvlPeace[0]),
                new Vector3(float.Parse(lvlPeace[1], CultureInfo.InvariantCulture), float.Parse(lvlPeace[2], CultureInfo.InvariantCulture), 0),
                Quaternion.identity,
                brickContainer.transform
            );

            // This becomes true as soon as the first brick is placed.
            levelManager.isLevelLoaded = true;
        }
    }

    /// <summary>
    /// Maps the server's index "1" to "13" to a brick prefab, and any other text gives null.
    /// Indices 8 to 11 are purple, pink, black and white, which differs from the field order.
    /// </summary>
    GameObject GetBrick(string brickIndex)
    {
        if (brickIndex == "1")
        {
            return RedBrick;
        }

        if (brickIndex == "2")
        {
            return OrangeBrick;
        }

        if (brickIndex == "3")
        {
            return YellowBrick;
        }

        if (brickIndex == "4")
        {
            return LightGreenBrick;
        }

        if (brickIndex == "5")
        {
            return GreenBrick;
        }

        if (brickIndex == "6")
        {
            return LightBlueBrick;
        }

        if (brickIndex == "7")
        {
            return BlueBrick;
        }

        if (brickIndex == "8")
        {
            return PurpleBrick;
        }

        if (brickIndex == "9")
        {
            return PinkBrick;
        }

        if (brickIndex == "10")
        {
            return BlackBrick;
        }

        if (brickIndex == "11")
        {
            return WhiteBrick;
        }

        if (brickIndex == "12")
        {
            return SilverBrick;
        }

        if (brickIndex == "13")
        {
            return GoldBrick;
        }

        return null;
    }
}
