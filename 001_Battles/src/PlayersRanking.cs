/*
 * Fills one leaderboard row from a Parse ranking entry: it names the GameObject and label after
 * the rank, name and score, and tints the row's sprite.
 */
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

	public void init (ParseObject aRankEntry, int aRank) {

		UISprite sprite = GetComponent<UISprite>();
		// A null entry leaves the row unchanged.
		if(aRankEntry != null)
		{
			this.name = aRank + "Rank" + aRankEntry["name"];
			label.text = aRank + ": " + aRankEntry["name"] + " Score: " + aRankEntry["score"];

			// The current player's row gets usersColor. Other rows alternate, so rank 4 uses
			// standardColor and rank 3 uses alternateColor.
			if(object.Equals(aRankEntry["name"], utils.SaveGameUtils.REF.rankingObject["name"]))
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
