using System;
using Microsoft.Win32;
using TSInProductNotifications;
using Xunit;

namespace Notifications.Tests
{
    /// <summary>
    /// 014's registry reads, under a key root of the tests' own. Config itself holds WPF colours and
    /// does not load under Mono; its string and DWORD settings go through these helpers.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        private readonly string _root = @"Software\NotificationsTests" + Guid.NewGuid().ToString("N");

        private string Path { get { return @"HKEY_CURRENT_USER\" + _root + @"\InProductNotifications"; } }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(_root, false);
        }

        [Fact]
        public void SettingsReadBackAndFallBackWhenMissing()
        {
            // Missing: empty, so the constructor takes the host's value, and the 60 minute default.
            Assert.Equal(string.Empty, InProductNotificationHelper.ReadRegistryStringValue(Path, "EndPoint"));
            Assert.Equal(60, InProductNotificationHelper.ReadRegistryIntValue(Path, "PollFrequency", 60));

            // Written as Config.Persist writes them.
            Registry.SetValue(Path, "EndPoint", "http://127.0.0.1:1/");
            Registry.SetValue(Path, "PollFrequency", 15);
            Assert.Equal("http://127.0.0.1:1/", InProductNotificationHelper.ReadRegistryStringValue(Path, "EndPoint"));
            Assert.Equal(15, InProductNotificationHelper.ReadRegistryIntValue(Path, "PollFrequency", 60));
            Assert.Equal(string.Empty, InProductNotificationHelper.ReadRegistryStringValue(Path, "Collection"));
        }
    }
}
