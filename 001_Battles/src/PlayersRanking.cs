using UnityEngine;
using Parse;

public class PlayersRanking : MonoBehaviour 
{
	public Color standardColor;
	public Color alternateColor;
	public Color usersColor;

	public UILabel label;


	// Use this for initialization
	void Start () 
	{
		
	}

	public void init (ParseObject aObject, int aRank) {

		UISprite sprite = GetComponent<UISprite>();
		if(aObject != null)
		{
			this.name = aRank + "Rank" + aObject["name"];
			label.text = aRank + ": " + aObject["name"] + " Score: " + aObject["score"];

			if(object.Equals(aObject["name"], utils.SaveGameUtils.REF.rankingObject["name"]))
			{
				//is us!
				sprite.color = usersColor;
			} else if(aRank % 2 == 0)
			{
				sprite.color = standardColor;
			} else {

				sprite.color = alternateColor;
			}
		}
	}
		
	// Update is called once per frame
	void Update () 
	{
	
	}
}
