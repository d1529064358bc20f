/*
 * Switches the level editor into a playable test and back. Play writes every occupied editor cell
 * into a slash-separated text record, parses it back to instantiate the matching brick prefabs
 * under BricksContainer, then spawns the level prefab, hides the banner ad and hides the editor.
 * Edit reverses this: it removes bricks, balls and power-ups, shows the editor, destroys the level
 * instance and requests the editor banner.
 */
using UnityEngine;
using System;
using System.Globalization;

public class PlayTestLevel : MonoBehaviour {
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

	Cell[] Cells;
	public GameObject BricksContainer;
	public GameObject Editor;
	public GameObject Level;
	private GameObject instancedLevel;
	private LevelManager levelManager;
	private bool EditorToPlaytest;

	// Use this for initialization
	void Start () {
		
	}

	void Update()
	{

	}

	public void Play(){
		
		Cells = FindObjectsOfType<Cell>();
		string brickDatas = "";
		foreach (Cell cell in Cells)
		{
			if (cell.objectIndex != 0)	
			{
				// Each occupied cell becomes "index,x,y,powerUp/", for example "3,1.5,2,0/";
				// invariant culture keeps the decimal mark a point, since a comma would break the
				// split.
				brickDatas += cell.objectIndex + "," + cell.transform.position.x.ToString(CultureInfo.InvariantCulture) + "," + cell.transform.position.y.ToString(CultureInfo.InvariantCulture) + "," + cell.powerUpIndex + "/";
			}

		}

		string[] BrickDatas = brickDatas.Split('/');
		foreach (string brickData in BrickDatas)
		{
			// The trailing slash leaves an empty last piece, which this skips.
			if(brickData != string.Empty && brickData != null)
			{
				string[] data = brickData.Split(',');
				GameObject obj = Instantiate(GetBrick(data[0]), new Vector3(float.Parse(data[1], CultureInfo.InvariantCulture), float.Parse(data[2], CultureInfo.InvariantCulture)), Quaternion.identity, BricksContainer.transform);
			}
		}


		instancedLevel = Instantiate (Level);
		GoogleMobileAdsManager.Instance.HideBanner ();
        Editor.SetActive(false);
	}

	public void Edit()
	{
		DestroyBricks();
		levelManager = FindObjectOfType<LevelManager>();
		levelManager.DestroyBallsAndPUps();
		Editor.SetActive (true);
		Destroy (instancedLevel);
		GoogleMobileAdsManager.Instance.RequestBannerLevelEditor ();
	}

	GameObject GetBrick(string brickIndex)
	{
		// Maps the cell's numeric index to a prefab, with 8 purple and 9 pink; any other index
		// returns null.
		if(brickIndex == "1")
			return RedBrick;
		else if (brickIndex == "2")
			return OrangeBrick;
		else if (brickIndex == "3")
			return YellowBrick;
		else if (brickIndex == "4")
			return LightGreenBrick;
		else if (brickIndex == "5")
			return GreenBrick;
		else if(brickIndex == "6")
			return LightBlueBrick;
		else if (brickIndex == "7")
			return BlueBrick;
		else if (brickIndex == "8")
			return PurpleBrick;
		else if (brickIndex == "9")
			return PinkBrick;
		else if (brickIndex == "10")
			return BlackBrick;
		else if (brickIndex == "11")
			return WhiteBrick;
		else if (brickIndex == "12")
			return SilverBrick;
		else if (brickIndex == "13")
			return GoldBrick;

		return null;
	}


	void DestroyBricks()
	{
		// Only objects tagged Breakable or Unbreakable are removed.
		GameObject[] bricks = GameObject.FindGameObjectsWithTag("Breakable");
		GameObject[] UnbrickableBricks = GameObject.FindGameObjectsWithTag("Unbreakable");
		foreach (GameObject brick in bricks)
		{
			Destroy(brick);
		}

		foreach (GameObject unbrickableBrick in UnbrickableBricks)
		{
			Destroy(unbrickableBrick);
		}

	}

}
