using System.Collections.Generic;
using Calratec;

/// <summary>
/// The player's progress on one map: cups won in its levels (winM) and by tasks (winT), its
/// number of levels (Maxlv) and each level's progress.
/// </summary>
public class CSceneProgress
{
    public int winM;
    public int winT;
    public int Maxlv;
    public List<CLevelProcess> LevelList_ = new List<CLevelProcess>();
}
