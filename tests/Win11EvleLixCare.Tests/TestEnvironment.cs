using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Win11EvleLixCare.Tests
{
    /// <summary>
    /// 테스트가 실제 사용자 파일을 건드리지 않도록 ApplicationData를 임시 폴더로 돌립니다.
    /// </summary>
    internal static class TestEnvironment
    {
        public static readonly string ConfigHome = Directory.CreateTempSubdirectory("evlelix-").FullName;

        [ModuleInitializer]
        internal static void PointApplicationDataAtTemp()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
        }
    }
}
