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
        var p = tx.mTxPanel.AddComponent<TXPanel>();
        // Tabs: child 1 marks the chosen one.
        p.buttonArray = new[] { NewButton("Tab0", p.gameObject, null, 2).gameObject, NewButton("Tab1", p.gameObject, null, 2).gameObject };
        foreach (var tab in p.buttonArray)
        {
            tab.GetComponent<Button>().onClick.AddListener(() => p.OnClickCGTXButton(tab));
        }
        p.mTXJL = Node("TXJLPanel", p.gameObject, false);
        p.mTXJL.AddComponent<TXJLPanel>().ItemArray = new[] { NewButton("Item", p.mTXJL, null, 3).gameObject };
        p.mTSJY = Node("TSJYPanel", p.gameObject, false);
        p.mTSJY.AddComponent<TSJYPanel>().mInput = Node("Input", p.mTSJY).AddComponent<InputField>();
        p.mTXButton = NewButton("WXTX", p.gameObject, p.OnClickWXTX);
        p.mCurrentCash = Node("Cash", p.gameObject).AddComponent<Text>();
        p.mUserID = Node("UserID", p.gameObject).AddComponent<Text>();
        NewButton("TXJL", p.gameObject, p.OnClickTXJL);
        NewButton("TSJY", p.gameObject, p.OnClickTSJY);
        NewButton("TXSM", p.gameObject, p.OnClickTXSM);
        NewButton("Close", p.gameObject, p.OnClickCloseButton);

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
        var b = Node(name, parent).AddComponent<Button>();
        b.gameObject.AddComponent<Image>();
        for (int i = 0; i < children; i++)
        {
            Node(name + i, b.gameObject).AddComponent<Text>();
        }
        if (click != null)
        {
            b.onClick.AddListener(click);
        }
        return b;
    }

    // A close button counts 3, 2, 1 on its three children before it can be tapped.
    static Button Close(GameObject parent, UnityAction click)
    {
        var b = NewButton("Close", parent, click, 3);
        b.gameObject.AddComponent<CloseButton>();
        return b;
    }
}
