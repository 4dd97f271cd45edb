using System.Collections.Generic;

/// <summary>
/// The level tasks, by task id; CSceneDataConfig gives each level its tasks from here.
/// </summary>
public class CTaskConfig : ISingleton<CTaskConfig>
{
    Dictionary<int, CTaskTemplete> TaskTable_ = new Dictionary<int, CTaskTemplete>();

    public void LoadResource()
    {
        TaskTable_.Clear();
        CConfigLoader.Load(this, "Task_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        int id = row.NextInt();
        TaskTable_[id] = new CTaskTemplete
        {
            Desc = row.NextString(),
            Type = (ETaskType)row.NextInt(),
            GetDiamond_ = row.NextInt(),
            TaskData1_ = row.NextInt(),
        };
    }

    public CTaskTemplete GetTaskByItemID(int id)
    {
        CTaskTemplete task;
        TaskTable_.TryGetValue(id, out task);
        return task;
    }
}
