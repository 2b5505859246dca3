/*
 * Tests the startup resource update against a local GameServer that serves an update_control.xml
 * and, where a test needs one, a versioned resource folder. Each test gives the engine a fresh
 * persistent data path under a unique temp root. It then seeds the device's filelist.txt and
 * stored resource version, points ServiceManager at the control file, puts the update panel under
 * a Canvas0 object and starts UpdateController. States reported through the controller's delegate
 * are collected and asserted on. At the end, each test resets the static ServiceManager settings
 * it changed and deletes its temp root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = UpdateController.UpdateControlState;

namespace Game.Tests.Network
{
    public class ResourceUpdateTests
    {
        /// <summary>
        /// The size recorded is the text's length and the crc is taken as given, so the lists only
        /// claim values and nothing is computed from files; ("c.bytes", 3, "c, new") records crc 3
        /// and size 6.
        /// </summary>
        static DataListInfo List(params (string path, uint crc, string text)[] files)
        {
            var list = new DataListInfo();
            foreach (var f in files) list.AddDataInfo(f.path, f.crc, (uint)f.text.Length);
            return list;
        }

        /// <summary>
        /// The parent folder is created first, so nested paths such as ui/b.bytes can be written
        /// into a fresh tree.
        /// </summary>
        static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        // UpdateProxy's part: the panel under the launch scene's canvas, then the update
        static List<State> RunUpdate(GameObject panel)
        {
            // Every state is recorded, and frames are pumped up to 500 times until CC_UpdateEnd
            // appears; the assertion then fails the test if it never did.
            var states = new List<State>();
            UpdateController.instance.AddCtrlDelegate((state, err, info) => states.Add(state));
            UpdateController.instance.BeginUpdate();
            for (int i = 0; i < 500 && !states.Contains(State.CC_UpdateEnd); i++) { EngineHost.Frame(); Thread.Sleep(5); }
            Assert.Contains(State.CC_UpdateEnd, states);
            UpdateController.instance.Free();
            EngineHost.Frame();
            return states;
        }

        [Fact]
        public void UpdateDownloadsChangedFilesWithProgressAndEndsAtOnceWithNothingNew()
        {
            EngineHost.Reset();
            string root = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
            EngineHost.PersistentDataPath = Path.Combine(root, "device");
            string cdn = Path.Combine(root, "cdn");
            using (var server = new GameServer.Server { HttpPort = 0, SocketPort = 0, FilesRoot = cdn })
            {
                server.Start();
                // The control file offers data version app + 1 for client version app. With app
                // 100, data_version is 101 while the device stores 100, so resources are due.
                int app = ServiceManager.PackResVersion.AppVersionInt, newer = app + 1;
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(cdn).FullName, "update_control.xml"), string.Format(
                    "<update_control version=\"1\"><public_info data_addr=\"http://127.0.0.1:{0}/res\"/><version_control>" +
                    "<available client_top=\"{1}\"><version_info client_version=\"{1}\" data_version=\"{2}\"/></available></version_control></update_control>",
                    server.HttpPort, app, newer));
                // This is the folder that the data_addr, agent id and newer version lead to, and
                // it holds the bundle files and their list.
                string data = Path.Combine(cdn, "res", ServiceManager.PackADIDConfg.AgentID, newer.ToString(), ResourcesSetting.BundleFolder);
                Write(Path.Combine(data, "a.bytes"), "a from the server");
                Write(Path.Combine(data, "ui/b.bytes"), "b, new");
                Write(Path.Combine(data, "c.bytes"), "c, new");
                // The server's list is FileList.txt inside a zip named filelist.bundle. Against
                // the device list, a keeps crc 1, b goes from 9 to 2, and c is new.
                using (var zip = ZipFile.Open(Path.Combine(data, "filelist.bundle"), ZipArchiveMode.Create))
                using (var w = new StreamWriter(zip.CreateEntry("FileList.txt").Open()))
                    w.Write(JsonMapper.ToJson(List(("a.bytes", 1, "a"), ("ui/b.bytes", 2, "b, new"), ("c.bytes", 3, "c, new"))));
                // the device has the older resources: a unchanged, b with another CRC, no c
                Write(ResourcesPath.localBundlePath + "a.bytes", "a on the device");
                Write(ResourcesPath.localBundlePath + "ui/b.bytes", "b, old");
                Write(ResourcesPath.localBundlePath + "filelist.txt", JsonMapper.ToJson(List(("a.bytes", 1, "a"), ("ui/b.bytes", 9, "b, old"))));
                PlayerPrefs.SetInt(ServiceManager.ResVersionKey, app);
                ServiceManager.StartUpdate = true;
                ServiceManager.UpdateControlUrl = string.Format("http://127.0.0.1:{0}/update_control.xml", server.HttpPort);

                var canvas = new GameObject("Canvas0");
                var panel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Update/UpdatePanel"), canvas.transform);
                panel.AddComponent<UIUpdateInfoPanel>();
                var states = RunUpdate(panel);

                // a still holds the device text because its crc matched, so only b and c were
                // downloaded, and the stored version moved to newer.
                Assert.Contains(State.CC_UpdateRes, states);
                Assert.Equal("a on the device", File.ReadAllText(ResourcesPath.localBundlePath + "a.bytes"));
                Assert.Equal("b, new", File.ReadAllText(ResourcesPath.localBundlePath + "ui/b.bytes"));
                Assert.Equal("c, new", File.ReadAllText(ResourcesPath.localBundlePath + "c.bytes"));
                Assert.Equal(newer, PlayerPrefs.GetInt(ServiceManager.ResVersionKey));
                var slider = panel.transform.Find("Slider").GetComponent<Slider>();
                // Two files were fetched, so the progress bar ends at 2 of 2.
                Assert.Equal(2f, slider.maxValue);
                Assert.Equal(2f, slider.value);
                Assert.Equal("2/2", panel.transform.Find("Slider/Text").GetComponent<Text>().text);

                // nothing newer: the local files are checked and the update ends
                states = RunUpdate(panel);
                // The stored version now equals newer, so the second run only checks local files
                // and downloads nothing.
                Assert.DoesNotContain(State.CC_UpdateRes, states);
                Assert.Contains(State.CC_CheckRes, states);
                // These settings are static and would carry over into the next test.
                ServiceManager.StartUpdate = false;
                ServiceManager.UpdateControlUrl = string.Empty;
            }
            Directory.Delete(root, true);
        }
        /// <summary>
        /// client_top is app + 1 but the data version equals the stored one. A newer app is
        /// therefore offered while the resources are already current.
        /// </summary>
        [Fact]
        public void DecliningTheRecommendedUpgradeGoesOnToTheResources()
        {
            EngineHost.Reset();
            string root = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
            EngineHost.PersistentDataPath = Path.Combine(root, "device");
            using (var server = new GameServer.Server { HttpPort = 0, SocketPort = 0, FilesRoot = root })
            {
                server.Start();
                int app = ServiceManager.PackResVersion.AppVersionInt;
                Write(Path.Combine(root, "update_control.xml"), string.Format("<update_control version=\"1\"><version_control>" +
                    "<available client_top=\"{0}\"><version_info client_version=\"{1}\" data_version=\"{1}\"/></available></version_control></update_control>", app + 1, app));
                // An empty local list is enough, since no download happens in this test.
                Write(ResourcesPath.localBundlePath + "filelist.txt", JsonMapper.ToJson(List()));
                PlayerPrefs.SetInt(ServiceManager.ResVersionKey, app);
                ServiceManager.StartUpdate = ServiceManager.HasUpdateAppState = true;
                ServiceManager.UpdateControlUrl = string.Format("http://127.0.0.1:{0}/update_control.xml", server.HttpPort);
                var panel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Update/UpdatePanel"), new GameObject("Canvas0").transform);
                panel.AddComponent<UIUpdateInfoPanel>();
                var states = new List<State>();
                UpdateController.instance.AddCtrlDelegate((state, err, info) => states.Add(state));
                UpdateController.instance.BeginUpdate();
                // The wait has no assertion of its own: if CC_CanUpgrade never arrives, the Cancel
                // check below fails.
                for (int i = 0; i < 500 && !states.Contains(State.CC_CanUpgrade); i++) { EngineHost.Frame(); Thread.Sleep(5); }

                // a newer app is recommended, not forced: the player may decline it
                var cancel = panel.transform.Find("MsgBox/Cancel");
                Assert.True(cancel.gameObject.activeInHierarchy);
                // CC_UpdateEnd is asserted right after the click with no frames pumped, so
                // declining has to end the update within the click itself.
                cancel.GetComponent<Button>().onClick.Invoke();
                Assert.Contains(State.CC_UpdateEnd, states);
                UpdateController.instance.Free();
                ServiceManager.StartUpdate = ServiceManager.HasUpdateAppState = false;
                ServiceManager.UpdateControlUrl = string.Empty;
            }
            Directory.Delete(root, true);
        }

        [Fact]
        public void FailedUpdateShowsItsErrorAndRetriesInsteadOfStartingTheGame()
        {
            EngineHost.Reset();
            string root = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
            EngineHost.PersistentDataPath = Path.Combine(root, "device");
            // The listener accepts connections but never reads or replies, so the control-file
            // request hangs until it times out.
            var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            silent.Start();
            using (var server = new GameServer.Server { HttpPort = 0, SocketPort = 0, FilesRoot = root })
            {
                server.Start();
                int app = ServiceManager.PackResVersion.AppVersionInt;
                // a newer resource version whose file list is not on the server
                Write(Path.Combine(root, "update_control.xml"), string.Format("<update_control version=\"1\"><public_info data_addr=\"http://127.0.0.1:{0}/res\"/><version_control>" +
                    "<available client_top=\"{1}\"><version_info client_version=\"{1}\" data_version=\"{2}\"/></available></version_control></update_control>", server.HttpPort, app, app + 1));
                Write(ResourcesPath.localBundlePath + "filelist.txt", JsonMapper.ToJson(List()));
                PlayerPrefs.SetInt(ServiceManager.ResVersionKey, app);
                ServiceManager.StartUpdate = true;
                var panel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Update/UpdatePanel"), new GameObject("Canvas0").transform);
                panel.AddComponent<UIUpdateInfoPanel>();
                var states = new List<(State, int)>();
                UpdateController.instance.AddCtrlDelegate((state, err, info) => states.Add((state, err)));

                // the update control's server takes the request and never answers: the request times out
                ServiceManager.UpdateControlUrl = string.Format("http://127.0.0.1:{0}/update_control.xml", ((System.Net.IPEndPoint)silent.LocalEndpoint).Port);
                UpdateController.instance.BeginUpdate();
                // Up to 2000 frames, about 10 s of sleep, leave room for that timeout; the last
                // state must carry the error code expected for it.
                for (int i = 0; i < 2000 && states.Count < 2; i++) { EngineHost.Frame(); Thread.Sleep(5); }
                Assert.Equal((State.CC_LoadConf, -22506), states[states.Count - 1]);

                // retried against the server, the missing file list is shown as an error and the game does not start
                ServiceManager.UpdateControlUrl = string.Format("http://127.0.0.1:{0}/update_control.xml", server.HttpPort);
                int shown = states.Count;
                panel.transform.Find("MsgBox/SingleOK").GetComponent<Button>().onClick.Invoke();
                // The wait ends only once a new state has arrived and it is CC_LoadConf again.
                for (int i = 0; i < 500 && (states.Count == shown || states[states.Count - 1].Item1 != State.CC_LoadConf); i++) { EngineHost.Frame(); Thread.Sleep(5); }
                // No file list was written for app + 1, so the retry fails with a different code.
                // The dialog stays open, the update never ends, and the stored version remains
                // app.
                Assert.Equal((State.CC_LoadConf, -22509), states[states.Count - 1]);
                Assert.DoesNotContain(states, s => s.Item1 == State.CC_UpdateEnd);
                Assert.True(panel.transform.Find("MsgBox").gameObject.activeSelf);
                Assert.Equal(app, PlayerPrefs.GetInt(ServiceManager.ResVersionKey));
                UpdateController.instance.Free();
                ServiceManager.StartUpdate = false;
                ServiceManager.UpdateControlUrl = string.Empty;
            }
            // The silent listener is stopped only after the server is disposed.
            silent.Stop();
            Directory.Delete(root, true);
        }
    }
}
