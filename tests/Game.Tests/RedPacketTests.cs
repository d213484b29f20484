/*
 * Drives the red-packet cash feature end to end through the game's own controllers.
 * RedPacketServer answers the game's requests, and ToolBase, ADBase and CoreBase record toasts,
 * ads and opened pages. The constructor resets server state, withdraw tiers, history, the
 * sent-once balance flag and the WeChat user before each test. A test then either builds the
 * red-packet canvas with Build or boots the registered scenes with BootTheStart. Engine.Step lets
 * the controller's start run, which syncs the balance and fetches the tiers that assertions read.
 * Cash is kept in PlayerPrefs under "Cash", so tests seed it before building.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Obdatec;
using TalroDor.DrawClimber;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The red-packet cash feature against the server stand-in: start, new-player and gift packets,
    /// withdraw panel, server sync, and the tiers, switches and failure paths they rest on.
    /// </summary>
    public class RedPacketTests : EngineTest
    {
        /// <summary>
        /// Set by Build from the controller's own references; the BootTheStart tests use a local
        /// controller instead.
        /// </summary>
        TXController tx;
        GameObject txButton, gift, xrhb, gxhd, txPanel;
        Button xrhbKai, xrhbClose, gxhdKai, gxhdClose, giftClose;

        /// <summary>
        /// Device id under which RedPacketServer files the balance, withdrawals and events the game
        /// sends.
        /// </summary>
        static string Imei => SdkSettings.Current.deviceId;
        /// <summary>
        /// Passing true finds the first Text even when it sits under an inactive child.
        /// </summary>
        static Text Label(GameObject go) => go.GetComponentInChildren<Text>(true);

        // The balance is sent once a launch (a static of the game's): a new launch forgets it.
        static void ForgetBalanceSent() =>
            typeof(HongbaoData).GetField("haveSendAmount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);

        /// <summary>
        /// xUnit makes a new instance per test, so this runs before each one; the lists, flag and
        /// user are statics or singletons, and without the reset one test's tiers or history would
        /// carry into the next.
        /// </summary>
        public RedPacketTests()
        {
            RedPacketServer.Clear();
            HongbaoData.tixianConfigs.Clear();
            HongbaoData.tixianRecords.Clear();
            ForgetBalanceSent();
            Singleton<TXModel>.Instance.mWechatUserInfo = null;
        }

        // The red-packet canvas as the game scene holds it (the start's builder).
        void Build()
        {
            tx = RedPacketScene.Build();
            (txButton, gift, xrhb, gxhd, txPanel) = (tx.mTxButton, tx.mGiftBagPanel, tx.mXRHBPanel, tx.mGXHDPanel, tx.mTxPanel);
            // The open and close buttons come from the panel components, not from child lookup.
            var x = xrhb.GetComponent<XRHBPanel>();
            var g = gxhd.GetComponent<GXHDPanel>();
            (xrhbKai, xrhbClose, gxhdKai, gxhdClose, giftClose) = (x.mKaiButton, x.mCloseButton, g.mKaiButton, g.mCloseButton, Find(gift, "Close"));
        }

        /// <summary>
        /// Looks up a direct child by name; a missing child or Button ends in a null reference.
        /// </summary>
        static Button Find(GameObject panel, string name) => panel.transform.Find(name).GetComponent<Button>();

        // The start's scenes, booted to the first game start.
        static TXController BootTheStart()
        {
            // Scenes must be registered before Boot; one second of Run carries the game to its
            // first start.
            GameScenes.RegisterAll();
            Engine.Boot();
            Engine.Run(1f);
            return TXController.Instance;
        }

        [Fact]
        public void FirstLaunch_OffersTheNewPlayerPacketAtTheFirstGameStart_OneControllerForTheWholeRun()
        {
            var tx = BootTheStart();
            var packet = tx.mXRHBPanel.GetComponent<XRHBPanel>();
            // The new-player packet is up at the first start, and opening it shows 66 with two
            // decimals on the cash button.
            Assert.True(packet.gameObject.activeSelf);
            packet.mKaiButton.onClick.Invoke();
            Assert.Equal("66.00", Label(tx.mTxButton).text);

            // Two reloads: GameManagerStart keeps exactly two subscribers, the controller stays
            // the same instance and the packet is not offered again, so a reload adds no handlers
            // or controllers.
            for (int reload = 0; reload < 2; reload++)
            {
                GameScenes.NextButton.onClick.Invoke();
                Engine.Run(1f);
                Assert.Equal(2, GameManager.GameManagerStart.GetInvocationList().Length);
                Assert.Same(tx, TXController.Instance);
                Assert.False(packet.gameObject.activeSelf);
            }
        }

        [Fact]
        public void WithdrawButton_SendsTheFirstActivityForTheWechatUser_FailsWithoutOne()
        {
            // 20 is enough for the first tier, which the server pays as 0.3.
            PlayerPrefs.SetFloat("Cash", 20f);
            var tx = BootTheStart();
            tx.mTxButton.GetComponentInChildren<Button>().onClick.Invoke();
            var p = tx.mTxPanel.GetComponent<TXPanel>();
            var device = RedPacketServer.GetDevice(Imei);

            // The constructor cleared the WeChat user, so the withdraw fails with two toasts, the
            // button stays usable and nothing reaches the server.
            p.mTXButton.onClick.Invoke();
            Assert.Equal(new[] { "提现失败！", "用户信息错误" }, ToolBase.Toasts);
            Assert.True(p.mTXButton.interactable);
            Assert.Empty(device.Withdrawals);

            // With a user set, the first withdraw sends 0.3 and disables both the withdraw button
            // and the first amount button, so this one-time tier can't be sent twice.
            Singleton<TXModel>.Instance.SetWXData(new WechatUserInfo { openid = "o1", accesstoken = "t1" });
            p.mTXButton.onClick.Invoke();
            Assert.Equal("0.3", Assert.Single(device.Withdrawals).Amount);
            Assert.Equal("提现成功", ToolBase.Toasts[^1]);
            Assert.False(p.mTXButton.interactable || p.buttonArray[0].GetComponent<Button>().interactable);
            Find(tx.mTxPanel, "TXJL").onClick.Invoke();
            Assert.Equal("0.3元", p.mTXJL.GetComponentsInChildren<Text>()[1].text);

            // Clearing the flag acts as a new launch: the local 20 is reported and the server's 20
            // − 0.3 comes back as cash 19.7.
            ForgetBalanceSent();
            HongbaoData.SendAmountToServer();
            Assert.Equal(19.7f, TXModel.GetCash());
        }

        [Fact]
        public void Start_SyncsAndLabelsCash_ManagerStartShowsButtonAndNewPlayerPacketOnce_StartTapDisablesButton()
        {
            // 1.5 is held on the server as 150, so balances travel in hundredths.
            PlayerPrefs.SetFloat("Cash", 1.5f);
            Build();
            // One step runs the controller's start: balance sync, new-user registration that
            // writes IsNewPlayerForHongbao, and the fetch of three withdraw tiers.
            Engine.Step();

            var device = RedPacketServer.GetDevice(Imei);
            Assert.Equal(150, device.Balance);
            Assert.True(device.NewUser);
            Assert.True(PlayerPrefs.HasKey("IsNewPlayerForHongbao"));
            Assert.Equal(3, HongbaoData.tixianConfigs.Count);
            Assert.Equal("1.50", Label(txButton).text);

            // The first start shows the button and the new-player packet; once closed, a second
            // start doesn't show the packet again.
            GameManager.GameManagerStart();
            var button = txButton.GetComponentInChildren<Button>();
            Assert.True(txButton.activeSelf && button.enabled && xrhb.activeSelf);
            xrhbClose.onClick.Invoke();
            GameManager.GameManagerStart();
            Assert.False(xrhb.activeSelf);

            // The start button's click event is set by reflection; tapping it disables the cash
            // button's Button for the run.
            var start = new GameObject("Start").AddComponent<UIButtonStart>();
            Engine.Set(start, "onClickedStartButton", ScriptableObject.CreateInstance<AAGameEvent>());
            start.OnClicked();
            Assert.False(button.enabled);
        }

        [Fact]
        public void NewPlayerPacket_OpenAdds66AndShowsGiftPanel_CloseMarksItSeen()
        {
            Build();
            Engine.Step();
            // Opening adds 66 and swaps to the gift panel showing the same amount.
            tx.ShowXRHBPanel();
            xrhbKai.onClick.Invoke();
            Assert.Equal(66f, TXModel.GetCash());
            Assert.Equal("66.00", Label(txButton).text);
            Assert.True(gift.activeSelf && !xrhb.activeSelf);
            Assert.Equal("66.00", Label(gift).text);

            // Deleting XRHBPanelOpen lets the packet show again; closing it marks it seen, so the
            // next Show leaves it hidden and no cash is added.
            PlayerPrefs.DeleteKey("XRHBPanelOpen");
            tx.ShowXRHBPanel();
            xrhbClose.onClick.Invoke();
            tx.ShowXRHBPanel();
            Assert.False(xrhb.activeSelf);
            Assert.Equal(66f, TXModel.GetCash());
        }

        [Fact]
        public void GiftPacket_OfferedWhenAdReady_OpenAddsTierAmount_ClosePlaysOtherAdAndEndsWinAnimation()
        {
            Build();
            Engine.Step();
            // With no ad ready the gift packet isn't offered at all.
            ADBase.AdReady = false;
            tx.ShowGXHDPanel("gift_mfzs");
            Assert.False(gxhd.activeSelf);

            ADBase.AdReady = true;
            // Opening plays the given placement and adds an amount from the zero-cash band, 5 to
            // 12, shown with two decimals; closing the gift panel calls WinAnimationDone once.
            int done = 0;
            TXController.WinAnimationDone = () => done++;
            tx.ShowGXHDPanel("gift_mfzs");
            gxhdKai.onClick.Invoke();
            float cash = TXModel.GetCash();
            Assert.InRange(cash, 5f, 12f);
            Assert.Equal(new[] { "gift_mfzs" }, ADBase.OpenedAds);
            Assert.True(gift.activeSelf && !gxhd.activeSelf);
            Assert.Equal(cash.ToString("#0.00"), Label(gift).text);
            giftClose.onClick.Invoke();
            Assert.Equal(1, done);

            // Declining plays activity_win instead, still calls the callback, then clears it to
            // null and adds no cash.
            TXController.WinAnimationDone = () => done++;
            tx.ShowGXHDPanel("gift_mfzs");
            gxhdClose.onClick.Invoke();
            Assert.Equal("activity_win", ADBase.OpenedAds[^1]);
            Assert.Equal(2, done);
            Assert.Null(TXController.WinAnimationDone);
            Assert.Equal(cash, TXModel.GetCash());
        }

        [Fact]
        public void WithdrawPanel_ShowsUserAndBalance_ButtonsDoWhatTheySay_CloseHidesNativeAd()
        {
            // 0.1 is below the smallest tier, so the withdraw gives the shortfall toast and sends
            // nothing.
            PlayerPrefs.SetFloat("Cash", 0.1f);
            Build();
            Engine.Step();
            HongbaoData.tixianRecords.Add(new TixianHistory { date = "2024-05-01 10:00", amount = "0.3元", desc = "微信提现成功" });

            txButton.GetComponentInChildren<Button>().onClick.Invoke();
            var p = txPanel.GetComponent<TXPanel>();
            // The balance is shown unpadded, and the native ad is placed under TxPanel until the
            // panel closes.
            Assert.Equal("用户ID:100001", p.mUserID.text);
            Assert.Equal("当前余额:0.1(元)", p.mCurrentCash.text);
            Assert.Equal("TxPanel", ADBase.NativeAdPlacement);
            // Tab1 selects the second amount button, whose second child is its selection mark.
            Find(txPanel, "Tab1").onClick.Invoke();
            Assert.True(p.buttonArray[1].transform.GetChild(1).gameObject.activeSelf);
            Assert.False(p.buttonArray[0].transform.GetChild(1).gameObject.activeSelf);

            p.mTXButton.onClick.Invoke();
            Assert.Equal(new[] { "提现金额不足！" }, ToolBase.Toasts);
            Assert.Empty(RedPacketServer.GetDevice(Imei).Withdrawals);
            Find(txPanel, "TXJL").onClick.Invoke();
            var texts = p.mTXJL.GetComponentsInChildren<Text>();
            Assert.Equal("2024-05-01 10:00|0.3元|微信提现成功", string.Join("|", texts[0].text, texts[1].text, texts[2].text));
            // TSJY opens feedback once; TXSM opens the withdraw description under the server's
            // base URL with its title.
            Find(txPanel, "TSJY").onClick.Invoke();
            Assert.Equal(1, CoreBase.FeedbackOpened);
            Find(txPanel, "TXSM").onClick.Invoke();
            Assert.Equal((RedPacketServer.BaseUrl + "withdraw-description", "提现说明"), CoreBase.OpenedWebPages[0]);

            var feedback = p.mTSJY.GetComponent<TSJYPanel>();
            p.mTSJY.SetActive(true);
            feedback.mInput.text = "hello";
            // Sending feedback clears the input.
            feedback.SendMassege();
            Assert.Equal("", feedback.mInput.text);

            Find(txPanel, "Close").onClick.Invoke();
            Assert.False(txPanel.activeSelf);
            Assert.Null(ADBase.NativeAdPlacement);
        }

        [Fact]
        public void ServerSync_WithdrawCompletesActivityAndRefreshesHistory_NextReportLowersCash_EventsCallBack()
        {
            PlayerPrefs.SetFloat("Cash", 1f);
            Build();
            Engine.Step();
            // The special tier reads 0.3 while incomplete and 0 once completed.
            var conf = HongbaoData.tixianConfigs.Find(c => c.type == (int)TixinaType.Type_Special);
            Assert.Equal(0.3f, HongbaoData.GetSpecialHongbaoConf());

            int done = 0;
            // On success only the completion callback runs; the tier is marked complete and the
            // history is refreshed from the server with one 0.3 row.
            HongbaoData.SendTixianToServer(new WechatUserInfo { openid = "o1", accesstoken = "t1" }, conf, null, () => done++);
            Assert.Equal(1, done);
            Assert.True(conf.isComplete);
            Assert.Equal("0.3元", Assert.Single(HongbaoData.tixianRecords).amount);
            Assert.Equal(0f, HongbaoData.GetSpecialHongbaoConf());

            // The next launch reports 1.00 again; the server holds 0.70.
            ForgetBalanceSent();
            // Cash is overwritten by the server's figure and the button label follows.
            HongbaoData.SendAmountToServer();
            Assert.Equal(0.7f, TXModel.GetCash());
            Assert.Equal("0.70", Label(txButton).text);

            // Each event request calls back once and is logged on the server with its result,
            // empty for reachGoal.
            HongbaoData.SendReachGoalEventRequest(() => done++);
            HongbaoData.SendWxLoginEventRequest(true, () => done++);
            Assert.Equal(3, done);
            Assert.Equal(new[] { ("reachGoal", ""), ("wxLogin", "success") }, RedPacketServer.GetDevice(Imei).Events);
        }

        [Fact]
        public void Failures_BadSign_ServerError_Unreachable_TakeTheFailurePath()
        {
            Build();
            var results = new System.Collections.Generic.List<bool>();
            // Another response key fails the signature check, so the config request reports false
            // and no new-user flag is written; the finally block restores the key for later
            // requests.
            RedPacketServer.ResponseKey = "other";
            try
            {
                HongbaoData.SendTixianConfigRequest(results.Add);
            }
            finally
            {
                RedPacketServer.ResponseKey = "YOUR_RESPONSE_SIGN_KEY";
            }
            Assert.False(PlayerPrefs.HasKey("IsNewPlayerForHongbao"));

            int failed = 0;
            // Without a sync the amount is refused: the failure callback runs once, the tier stays
            // incomplete and the shortfall toast shows.
            var conf = new TixianConfigActivity { type = 3, amount = 100 };
            HongbaoData.SendTixianToServer(new WechatUserInfo { openid = "o1", accesstoken = "t1" }, conf, () => failed++);
            Assert.Equal(1, failed);
            Assert.False(conf.isComplete);
            Assert.Equal("提现金额不足！", ToolBase.Toasts[^1]);

            // Port 0 picks a free loopback port; once the listener stops nothing listens there, so
            // the config request can't connect, reports false and leaves the tier list empty.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            HongbaoSender.serverUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            HongbaoData.SendTixianConfigRequest(results.Add);
            Assert.Equal(new[] { false, false }, results);
            Assert.Empty(HongbaoData.tixianConfigs);
        }

        [Fact]
        public void GiftAmount_FollowsTheBalanceTiers()
        {
            // Band starts and the value just below the next: under 60 gives 5–12, 60 gives
            // 0.8–1.5, 75 gives 0.3–0.6, 85 gives 0.01–0.1, 90 to 97.99 exactly 0.01, and 98 gives
            // 0.
            var tiers = new (float cash, float min, float max)[]
            {
                (0f, 5f, 12f), (59.99f, 5f, 12f), (60f, 0.8f, 1.5f), (75f, 0.3f, 0.6f), (85f, 0.01f, 0.1f),
                (90f, 0.01f, 0.01f), (97.99f, 0.01f, 0.01f), (98f, 0f, 0f),
            };
            foreach (var (cash, min, max) in tiers)
            {
                Singleton<TXModel>.Instance.SetCashTest(cash);
                Assert.InRange(Singleton<TXModel>.Instance.GetHbCashNum(), min, max);
            }
        }

        [Fact]
        public void Switches_NoNetworkOr98Cap_TurnThePacketsOff_AuditOff_HidesOnlyWithdrawing()
        {
            Build();
            Engine.Step();
            // Either switch alone turns off the button, the new-player packet and the gift packet:
            // net state 0, or cash at the 98 cap. Settings and cash are reset before the next
            // switch.
            foreach (var off in new System.Action[] { () => SdkSettings.Current.netState = 0, () => PlayerPrefs.SetFloat("Cash", 98f) })
            {
                off();
                GameManager.GameManagerStart();
                tx.ShowGXHDPanel("gift_mfzs");
                Assert.False(txButton.activeSelf || xrhb.activeSelf || gxhd.activeSelf);
                SdkSettings.Current = null;
                PlayerPrefs.SetFloat("Cash", 0f);
            }

            // An audit value of "0" hides the cash button and the withdraw panel, yet the
            // new-player packet still opens and adds 66.
            SdkSettings.Current.auditValue = "0";
            GameManager.GameManagerStart();
            tx.ShowTXPanel();
            Assert.False(txButton.activeSelf || txPanel.activeSelf);
            xrhbKai.onClick.Invoke();
            Assert.True(gift.activeSelf);
            Assert.Equal("66.00", Label(txButton).text);
        }
    }
}
