/*
 * Collects the player's scene progress and lifetime battle totals into obscured counters, and
 * returns them as display strings for the settings window. InitData must run before the getters.
 * The two cup getters each pair a summed count with the summed max level.
 */
using Calratec;

public class CSystemSettingDataManager : ISingleton<CSystemSettingDataManager> {

	private	CPlayerSceneProgress SceneProgress_;
	private	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt SceneCup = 0;
	private	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt TaskCup = 0;
	private	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt MaxLevel = 0;
	private	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt AllGold = 0;
	private	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt KillEnemy = 0;
	private	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt DestroyNature = 0;
	
	/// <summary>
	/// Each sum is added onto the current field value, so the totals are right only on a fresh
	/// instance; the settings window destroys this singleton when it closes. Example: two scenes
	/// with winM 3 and 2 and Maxlv 5 each give a scene cup of "5/10". With no progress data, the
	/// three scene sums keep whatever values they already had.
	/// </summary>
	public	void	InitData()
	{
		if(ISingleton<CGameDataConfig>.Instance().ReadSceneProgressData() != null)
		{
			SceneProgress_ = ISingleton<CGameDataConfig>.Instance().ReadSceneProgressData();
			for (int index = 0; index < SceneProgress_.ProgressList_.Count; index++) {
				SceneCup += SceneProgress_.ProgressList_[index].winM;
				TaskCup += SceneProgress_.ProgressList_[index].winT;
				MaxLevel += SceneProgress_.ProgressList_[index].Maxlv;
			}
		}
		
		// The lifetime totals are cast to int before they are stored in the obscured fields,
		// replacing the earlier values rather than adding to them.
		AllGold = (int)CGameData.Instance().TotalBattleGold;
		KillEnemy = (int)CGameData.Instance().TotalEnemyNumber;
		DestroyNature = (int)CGameData.Instance().TotalNatureNumber;
	}
	
	public	string	GetSceneCup()
	{
	
		return SceneCup.ToString()+ "/" + MaxLevel.ToString();
	}
	
	public	string	GetTaskCup()
	{

		return TaskCup.ToString()+ "/" + MaxLevel.ToString();
	}
	
	public	string	GetAllGold()
	{
		return AllGold.ToString();
	}
	
	public	string	GetKillEnemy()
	{
		return KillEnemy.ToString();
	}
	
	public	string	GetDestroyNature()
	{
		return DestroyNature.ToString();
	}
}
