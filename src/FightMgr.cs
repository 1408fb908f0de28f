using System.Collections;
using UnityEngine;

/// <summary>
/// Stand-in of the fight system, which is not in this part: runs the tutorial's scripted fights as a timer, each round
/// taking ROUND_TIME seconds at fight speed 1.
/// </summary>
public class FightMgr
{
	public const float ROUND_TIME = 2f;
	public const int EDUCATION_ROUNDS = 3;

	public int fightSpeed = 1;
	public int educationFightID = 0;
	public int round = 0;
	public bool isFighting = false;

	public void InitFightEducation(int fightID)
	{
		educationFightID = fightID;
		round = 0;
	}

	public void StartEducationFight()
	{
		isFighting = true;
		Main.Instance.StartCoroutine(EducationFight());
	}

	IEnumerator EducationFight()
	{
		while (round < EDUCATION_ROUNDS)
		{
			yield return new WaitForSeconds(ROUND_TIME / fightSpeed);
			round++;
		}
		isFighting = false;
		PlayerData.instance.educationMgr.CheckNeedEducation();
	}
}
