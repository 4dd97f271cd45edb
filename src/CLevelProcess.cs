namespace Calratec
{
    /// <summary>
    /// The player's progress on one level: cleared, reward taken, and one flag per task of the
    /// level, in the order of CSceneData.TaskList_.
    /// </summary>
    public class CLevelProcess
    {
        public bool isCpl;
        public bool isreward;
        public bool[] Task;
    }
}
