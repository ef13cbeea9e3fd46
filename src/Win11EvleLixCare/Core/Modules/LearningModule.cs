/*
 * Plain data holders with no behaviour: a custom command described by its trigger keyword, its
 * shell commands, flags and messages, and a container listing such commands.
 */
using System.Collections.Generic;

namespace Win11EvleLixCare.Core.Modules
{
    /// <summary>
    /// AI/사용자로부터 학습된 커스텀 명령어 데이터셋 모델
    /// </summary>
    public class CustomCommand
    {
        /// <summary>
        /// These three start as null, unlike the string properties below, which start empty.
        /// </summary>
        public string Keyword { get; set; }
        public string ShellCommand { get; set; }
        public string SuccessMessage { get; set; }
        public bool RunInQuick { get; set; } = false;
        public bool RunInDeep { get; set; } = false;
        public bool CreateRestorePoint { get; set; } = false;
        public string VerifyCommand { get; set; } = "";
        public string ExpectedValue { get; set; } = "";
        public string RollbackCommand { get; set; } = "";
    }

    public class LearnedKnowledge
    {
        public List<CustomCommand> CustomCommands { get; set; } = new();
    }
}
