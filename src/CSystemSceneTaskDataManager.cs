using System.Collections.Generic;

/// <summary>
/// The battle's tasks, in the order of the level's task list, as the battle fills them.
/// </summary>
public class CSystemSceneTaskDataManager : ISingleton<CSystemSceneTaskDataManager>
{
    public List<CSceneTaskProgress> progressList_ = new List<CSceneTaskProgress>();
}
