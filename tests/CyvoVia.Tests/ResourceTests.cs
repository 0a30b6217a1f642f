/*
 * Checks that every localization key used in the source has text in both languages. It searches
 * upward from the test output directory for the repository root, then collects each quoted KEY_
 * literal from the source files. It switches the shared SharedObjects singleton to each language
 * and looks each key up, then restores Chinese.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CyvoVia;
using Xunit;

namespace CyvoVia.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void EveryKeyHasChineseAndEnglishText()
        {
            // 从测试程序集目录向上找到仓库根目录，读取src下代码用到的全部KEY_//
            string dir = System.AppDomain.CurrentDomain.BaseDirectory;
            // Climbs one directory at a time until the folder holding src/CyvoVia.csproj is
            // reached.
            while (!File.Exists(Path.Combine(dir, "src", "CyvoVia.csproj")))
                dir = Path.GetDirectoryName(dir);
            // Only string literals matching the quoted KEY_ pattern count; keys built at run time
            // are not seen.
            var keys = Directory.GetFiles(Path.Combine(dir, "src"), "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"(KEY_[A-Z0-9_]+)\"").Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().ToList();
            SharedObjects global = SharedObjects.getInstance();
            try
            {
                foreach (var lang in new[] { SharedObjects.language_enum_t.ZH_CN, SharedObjects.language_enum_t.EN_US })
                {
                    global.changeLanguage(lang);
                    Assert.Empty(keys.Where(k => string.IsNullOrEmpty(global.getLocalizationString(k))));
                }
                // 英文来自卫星程序集，而不是回退到中文//
                Assert.Equal("Connect", global.getLocalizationString("KEY_TRANSPORT_BT_CONNECT"));
            }
            finally
            {
                // The singleton is shared with other tests, so Chinese is restored even when an
                // assertion fails.
                global.changeLanguage(SharedObjects.language_enum_t.ZH_CN);
            }
        }
    }
}
