/*
 * Fills one donate-ranking row; the rank and donation total are shown as plain numbers.
 */
using UnityEngine;

public class InitDonateRankView : MonoBehaviour
{
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel donateLabel;

	public void Init(int rank, string name, int donate)
	{
		rankLabel.text = rank.ToString();
		nameLabel.text = name;
		donateLabel.text = donate.ToString();
	}
}
