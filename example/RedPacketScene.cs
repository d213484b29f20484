using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The red-packet part of the boot scene, as the engine would load it: the cash button, the new-player, gift,
/// gift-bag and withdraw panels (hidden) and the native-ad area, with the server stand-in started and the
/// requests pointed at it. Its root is kept across loads: the controller subscribes to the game's start once
/// and lives for the whole run.
/// </summary>
public static class RedPacketScene
{
    public static TXController Build()
    {
        HongbaoSender.serverUrl = RedPacketServer.Start();

        var root = Node("TX", null);
        root.AddComponent<DontDestroy>();
        var tx = root.AddComponent<TXController>();
        Node("YuansRect", root).AddComponent<YuansRect>();

        tx.mGiftBagPanel = Node("GiftBagPanel", root, false);
        var bag = tx.mGiftBagPanel.AddComponent<GiftBagPanel>();
        Engine.Set(bag, "mCashText", Node("Cash", bag.gameObject).AddComponent<Text>());
        NewButton("Close", bag.gameObject, bag.OnClickCloseButton);

        tx.mXRHBPanel = Node("XRHBPanel", root, false);
        var xrhb = tx.mXRHBPanel.AddComponent<XRHBPanel>();
        xrhb.mKaiButton = NewButton("Kai", xrhb.gameObject, xrhb.OnClickKaiButton);
        xrhb.mCloseButton = Close(xrhb.gameObject, xrhb.OnClickCloseButton);

        tx.mGXHDPanel = Node("GXHDPanel", root, false);
        var gxhd = tx.mGXHDPanel.AddComponent<GXHDPanel>();
        gxhd.mKaiButton = NewButton("Kai", gxhd.gameObject, gxhd.OnClickKaiButton);
        gxhd.mCloseButton = Close(gxhd.gameObject, gxhd.OnClickCloseButton);

        tx.mTxPanel = Node("TXPanel", root, false);
        var panel = tx.mTxPanel.AddComponent<TXPanel>();
        // Tabs: child 1 marks the chosen one.
        panel.buttonArray = new[] { NewButton("Tab0", panel.gameObject, null, 2).gameObject, NewButton("Tab1", panel.gameObject, null, 2).gameObject };
        foreach (var tab in panel.buttonArray)
        {
            tab.GetComponent<Button>().onClick.AddListener(() => panel.OnClickCGTXButton(tab));
        }
        panel.mTXJL = Node("TXJLPanel", panel.gameObject, false);
        panel.mTXJL.AddComponent<TXJLPanel>().ItemArray = new[] { NewButton("Item", panel.mTXJL, null, 3).gameObject };
        panel.mTSJY = Node("TSJYPanel", panel.gameObject, false);
        panel.mTSJY.AddComponent<TSJYPanel>().mInput = Node("Input", panel.mTSJY).AddComponent<InputField>();
        panel.mTXButton = NewButton("WXTX", panel.gameObject, panel.OnClickWXTX);
        panel.mCurrentCash = Node("Cash", panel.gameObject).AddComponent<Text>();
        panel.mUserID = Node("UserID", panel.gameObject).AddComponent<Text>();
        NewButton("TXJL", panel.gameObject, panel.OnClickTXJL);
        NewButton("TSJY", panel.gameObject, panel.OnClickTSJY);
        NewButton("TXSM", panel.gameObject, panel.OnClickTXSM);
        NewButton("Close", panel.gameObject, panel.OnClickCloseButton);

        tx.mTxButton = Node("TXButton", root);
        var open = tx.mTxButton.AddComponent<TXButton>();
        open.mPanel = tx.mTxPanel;
        NewButton("Button", tx.mTxButton, open.OpenTX, 1);
        return tx;
    }

    static GameObject Node(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    // A button with an image and `children` text children.
    static Button NewButton(string name, GameObject parent, UnityAction click, int children = 0)
    {
        var button = Node(name, parent).AddComponent<Button>();
        button.gameObject.AddComponent<Image>();
        for (int i = 0; i < children; i++)
        {
            Node(name + i, button.gameObject).AddComponent<Text>();
        }
        if (click != null)
        {
            button.onClick.AddListener(click);
        }
        return button;
    }

    // A close button counts 3, 2, 1 on its three children before it can be tapped.
    static Button Close(GameObject parent, UnityAction click)
    {
        var button = NewButton("Close", parent, click, 3);
        button.gameObject.AddComponent<CloseButton>();
        return button;
    }
}
