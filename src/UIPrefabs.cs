/*
 * Each builder creates a fresh, parentless object tree and wires its children into the fields of
 * the view component on the root. Helper methods make RectTransform nodes, images, labels and
 * buttons, and popups share a root that carries its own Canvas and a dimmed mask. Table maps nine
 * fixed paths plus one path per effect name to these builders, and nothing is built until an entry
 * is invoked.
 */
using System;
using System.Collections.Generic;
using BrivaRix.CallaVikView.WordJumblePlaySDK;
using BrivaRix.HiGame.View;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The prefabs, built with plain Unity calls: Resources path to builder. Positions are for a
/// 750x1334 screen with the origin at the centre. Buttons call methods of the prefab's own
/// components, so an instantiated copy calls its own components.
/// </summary>
public static class UIPrefabs
{
    /// <summary>
    /// Every effect name the views use, the level backgrounds' included.
    /// </summary>
    private static readonly string[] EffectNames =
    {
        "PlayEffect_Combo_01", "PlayEffect_Combo_02", "PlayEffect_Combo_03", "PlayEffect_Combo_04",
        "PlayEffect_Combo_05", "PlayEffect_Theme_01", "PlayUI_Extra_Collect_01", "PlayUI_Extra_Full_01",
        "PlayUI_HintTips_01", "PlayUI_SuperHint_Particle_01", "Guide_Click_Effect_01",
        "Guide_Drag_Effect_01", "PlayBg_01", "PlayBg_02", "PlayBg_03",
    };

    /// <summary>
    /// Created once, when the class is first used; each invocation of an entry builds a new tree,
    /// so callers get separate objects per call.
    /// </summary>
    public static readonly Dictionary<string, Func<GameObject>> Table = CreateTable();

    private static Dictionary<string, Func<GameObject>> CreateTable()
    {
        var tempTable = new Dictionary<string, Func<GameObject>>
        {
            { "UIPrefabs/Item/LineItem", BuildLineItem },
            { "UIPrefabs/Item/WordItem", BuildWordItem },
            { "UIPrefabs/PlayUI/PlayUI", BuildPlayUI },
            { "UIPrefabs/GuideUI/GuideLayer", BuildGuideLayer },
            { "UIPrefabs/ExtraUI/ExtraUI", BuildExtraUI },
            { "UIPrefabs/ClueUI/ClueUI", BuildClueUI },
            { "UIPrefabs/LevelCompleteUI/LevelCompleteUI", BuildLevelCompleteUI },
            { "UIPrefabs/TopTipsUI/TopTipsUI", BuildTopTipsUI },
            { "UIPrefabs/TurntableMiniUI/TurntableMiniUI", BuildTurntableMiniUI },
        };
        // Keys become UIPrefabs/Effect/ plus the name, and Dictionary.Add throws on a repeated
        // key, so the effect names must all differ.
        foreach (string tempName in EffectNames)
        {
            // The lambda captures this local copy, so each entry builds the effect it is keyed
            // under.
            string tempEffect = tempName;
            tempTable.Add("UIPrefabs/Effect/" + tempEffect, () => BuildEffect(tempEffect));
        }
        return tempTable;
    }

    #region 基础方法

    /// <summary>
    /// A child with a RectTransform at (x, y) of its parent; no parent for a prefab root.
    /// </summary>
    private static RectTransform Node(string name, Transform parent, float x, float y, float w = 0, float h = 0)
    {
        // A new RectTransform has centred anchors and pivot, so the position set below is an
        // offset from the parent's centre; width and height default to 0 for pivot-only nodes.
        RectTransform tempRect = new GameObject(name).AddComponent<RectTransform>();
        if (parent != null)
        {
            tempRect.SetParent(parent, false);
        }
        tempRect.anchoredPosition = new Vector2(x, y);
        tempRect.sizeDelta = new Vector2(w, h);
        return tempRect;
    }

    /// <summary>
    /// An Image with the sprite "Textures/sprite" (none when null).
    /// </summary>
    private static Image Img(string name, Transform parent, float x, float y, float w, float h, string sprite)
    {
        Image tempImage = Node(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
        if (sprite != null)
        {
            // Resources.Load returns null when no sprite is at that path, which leaves the image
            // blank.
            tempImage.sprite = Resources.Load<Sprite>("Textures/" + sprite);
        }
        return tempImage;
    }

    private static Text Label(string name, Transform parent, float x, float y, string text, int size)
    {
        // Every label is 300 wide and 20 taller than its font size, for example 68 high at size
        // 48.
        Text tempText = Node(name, parent, x, y, 300, size + 20).gameObject.AddComponent<Text>();
        tempText.font = Resources.Load<Font>("Fonts/CommonFont");
        tempText.fontSize = size;
        tempText.text = text;
        return tempText;
    }

    /// <summary>
    /// An Image with a Button that calls call.
    /// </summary>
    private static Button Btn(string name, Transform parent, float x, float y, float w, float h, string sprite, UnityAction call)
    {
        Button tempButton = Img(name, parent, x, y, w, h, sprite).gameObject.AddComponent<Button>();
        tempButton.onClick.AddListener(call);
        return tempButton;
    }

    /// <summary>
    /// A labelled button: an Image with a Button and a Text child named "Text".
    /// </summary>
    private static Button TextBtn(string name, Transform parent, float x, float y, string sprite, string text, UnityAction call)
    {
        // Fixed 240 by 100 size, with the label centred at size 36.
        Button tempButton = Btn(name, parent, x, y, 240, 100, sprite, call);
        Label("Text", tempButton.transform, 0, 0, text, 36);
        return tempButton;
    }

    /// <summary>
    /// A popup root: full screen, its own Canvas and a dark Mask behind the panel.
    /// </summary>
    private static RectTransform Popup(string name)
    {
        // Sized to the 750 by 1334 design screen; the Mask is the first child, so panel content
        // added later draws over it.
        RectTransform tempRoot = Node(name, null, 0, 0, 750, 1334);
        tempRoot.gameObject.AddComponent<Canvas>();
        // With no sprite and 60 percent black, the mask is a flat dark tint over everything behind
        // the popup.
        Img("Mask", tempRoot, 0, 0, 750, 1334, null).color = new Color(0, 0, 0, 0.6f);
        return tempRoot;
    }

    /// <summary>
    /// The panel of a popup: background and title.
    /// </summary>
    private static void Panel(Transform parent, string title)
    {
        // A 600 by 500 panel spans y -250 to 250, so the title at 180 sits 70 below its top edge.
        Img("Bg", parent, 0, 0, 600, 500, "CommonTipUI_Bg");
        Label("Title", parent, 0, 180, title, 48);
    }

    private static AnimationCurve Linear()
    {
        return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    }

    #endregion

    #region 关卡界面

    private static GameObject BuildPlayUI()
    {
        // The root carries GameUI and its own Canvas, and the background gets a second, nested
        // Canvas.
        RectTransform tempRoot = Node("PlayUI", null, 0, 0, 750, 1334);
        GameUI tempUI = tempRoot.gameObject.AddComponent<GameUI>();
        tempUI.selfCanvas = tempRoot.gameObject.AddComponent<Canvas>();
        RectTransform tempBg = Node("BgCanvas", tempRoot, 0, 0, 750, 1334);
        tempUI.BgCanvas = tempBg.gameObject.AddComponent<Canvas>();
        tempUI.BgImage = Img("BgImage", tempBg, 0, 0, 750, 1334, null);

        // The stand-in has no anchors: TopAnchor and BottomAnchor stand for the screen's edges.
        RectTransform tempTop = Node("TopAnchor", tempRoot, 0, 667);
        // TopAnchor is at y 667, half of 1334, which is the top edge; children of TopLayer use
        // negative y to come down, for example ThemeBg at -173.
        tempUI.TopLayer = Node("TopLayer", tempTop, 0, 0, 750, 0);
        tempUI.TopMoveLayer = Node("TopMoveLayer", tempUI.TopLayer, 0, 0, 750, 0);
        tempUI.ThemeBg = Img("ThemeBg", tempUI.TopMoveLayer, 0, -173, 300, 80, "GameUI_Theme_Bg");
        tempUI.ThemeLabel = Label("ThemeLabel", tempUI.ThemeBg.transform, 0, 0, "", 48);
        tempUI.ThemeOpen = Linear();
        tempUI.ThemeClose = Linear();
        // A 140-wide button at x -460 spans -530 to -390, past the -375 left edge; at -305 it
        // spans -375 to -235, flush with that edge.
        tempUI.miniTruntableBegin = Node("miniTruntableBegin", tempUI.TopLayer, -460, -300);
        tempUI.miniTruntableEnd = Node("miniTruntableEnd", tempUI.TopLayer, -305, -300);
        tempUI.turntableParent = Node("turntableParent", tempUI.TopLayer, 0, 0);
        tempUI.miniTruntableMovetime = 0.5f;
        tempUI.miniTruntableAnimationCurve = Linear();

        // Full-screen middle layer; the line, card and combo parents are zero-size points, the
        // combo one 300 above centre.
        tempUI.MiddleLayer = Node("MiddleLayer", tempRoot, 0, 0, 750, 1334);
        tempUI.LineParent = Node("LineParent", tempUI.MiddleLayer, 0, 0);
        tempUI.CardParent = Node("CardParent", tempUI.MiddleLayer, 0, 0);
        tempUI.ComboParent = Node("ComboParent", tempUI.MiddleLayer, 0, 300);
        tempUI.HideParent = Node("HideParent", tempRoot, 0, 0, 750, 1334);
        tempUI.HideCanvas = tempUI.HideParent.gameObject.AddComponent<Canvas>();

        // BottomAnchor at -667 is the bottom edge, and the item buttons at y 110 stand above it.
        RectTransform tempBottom = Node("BottomAnchor", tempRoot, 0, -667);
        tempUI.BottomLayer = Node("BottomLayer", tempBottom, 0, 0, 750, 0);
        tempUI.BottomMoveLayer = Node("BottomMoveLayer", tempUI.BottomLayer, 0, 0, 750, 0);
        Transform tempMove = tempUI.BottomMoveLayer;
        // Packed from the right as SetBottonBtnPos does: super hint, hint, clue.
        tempUI.SuperHintBtn = ItemBtn("SuperHint", tempMove, 244, tempUI.OnClickSuperHint,
            out tempUI.SuperHintLabel, out tempUI.SuperHintCoinIcon, out tempUI.SuperHintItemNumberLabel);
        // Buttons are 168 apart, 140 wide plus a 28 gap; HintBtn is kept as its Image rather than
        // its RectTransform.
        tempUI.HintBtn = ItemBtn("Hint", tempMove, 76, tempUI.OnClickHint,
            out tempUI.HintLabel, out tempUI.HintCoinIcon, out tempUI.HintItemNumberLabel).GetComponent<Image>();
        tempUI.ClueBtn = ItemBtn("Clue", tempMove, -92, tempUI.OnClickClue,
            out tempUI.ClueLabel, out tempUI.ClueCoinIcon, out tempUI.ClueItemNumberLabel);
        tempUI.ClueTitle = Label("ClueTitle", tempUI.ClueBtn, 0, -60, "CLUE", 28).gameObject;

        // ExtraBtn keeps only these three children: GameUI recycles any other.
        Button tempExtra = Btn("ExtraBtn", tempMove, -290, 110, 140, 140, "GameUI_Extra_Btn", tempUI.OnClickExtra);
        // The extra button gets its own Canvas and a GuideCellController carrying the fixed
        // extra-button id, so that ShowGuide can find it by that id once it is registered.
        tempExtra.gameObject.AddComponent<Canvas>();
        GuideCellController tempGuide = tempExtra.gameObject.AddComponent<GuideCellController>();
        tempGuide.GuideId = GuideController.ExtraButtonGuideId;
        tempGuide.autoRegiest = true;
        tempUI.ExtraBtn = tempExtra.transform;
        // NormalExtra and Collect are zero-size nodes at the button's centre.
        tempUI.NormalExtra = Node("NormalExtra", tempExtra.transform, 0, 0);
        tempUI.ExtraBoxIcon = Img("ExtraBoxIcon", tempUI.NormalExtra, 0, 0, 100, 100, "GameUI_Extra_Box").transform;
        Label("Text", tempExtra.transform, 0, -60, "EXTRA", 28);
        tempUI.ExtraCollectParent = Node("Collect", tempExtra.transform, 0, 0);
        return tempRoot.gameObject;
    }

    /// <summary>
    /// An item button: "Price" holds the coin icon and the price, "Number" the owned count.
    /// </summary>
    private static RectTransform ItemBtn(string item, Transform parent, float x, UnityAction call, out Text price, out GameObject coin, out Text number)
    {
        // Names and sprite come from item, for example Hint gives HintBtn with sprite
        // GameUI_Hint_Btn; every item button is 140 square at y 110.
        Button tempButton = Btn(item + "Btn", parent, x, 110, 140, 140, "GameUI_" + item + "_Btn", call);
        RectTransform tempPrice = Node("Price", tempButton.transform, 0, -60);
        // Inside the Price row, 60 below centre, the coin icon sits at -30 and the price at +20;
        // the Number badge sits at the top right, 50 and 50 from centre.
        coin = Img(item + "CoinIcon", tempPrice, -30, 0, 36, 36, "Coin").gameObject;
        price = Label(item + "Label", tempPrice, 20, 0, "0", 28);
        Image tempNumber = Img("Number", tempButton.transform, 50, 50, 44, 44, "GameUI_Number_Bg");
        number = Label(item + "ItemNumberLabel", tempNumber.transform, 0, 0, "0", 28);
        // Btn builds on a RectTransform node, so this cast does not yield null.
        return tempButton.transform as RectTransform;
    }

    private static GameObject BuildLineItem()
    {
        // The background and outline group match the 624 by 171 root.
        RectTransform tempRoot = Node("LineItem", null, 0, 0, 624, 171);
        LineItemController tempLine = tempRoot.gameObject.AddComponent<LineItemController>();
        tempLine.backgroundImage = Img("backgroundImage", tempRoot, 0, 0, 624, 171, "GameUI_Line_Bg");
        RectTransform tempGroup = Node("OutLineAnimationGroup", tempRoot, 0, 0, 624, 171);
        tempLine.OutLineAnimationGroup = tempGroup.gameObject.AddComponent<CanvasGroup>();
        // The outline is 12 larger each way, 6 past every edge, and starts hidden.
        tempLine.outLineImage = Img("outLineImage", tempGroup, 0, 0, 636, 183, null);
        tempLine.outLineImage.gameObject.SetActive(false);
        return tempRoot.gameObject;
    }

    private static GameObject BuildWordItem()
    {
        RectTransform tempRoot = Node("WordItem", null, 0, 0, 100, 153);
        tempRoot.gameObject.AddComponent<Canvas>();
        CardItemController tempCard = tempRoot.gameObject.AddComponent<CardItemController>();
        tempCard.tempGuideCellController = tempRoot.gameObject.AddComponent<GuideCellController>();
        // ParticleLayer0 is added before the background and ParticleLayer1 after the label, so
        // effects under the first draw behind the card and effects under the second draw in front.
        tempCard.ParticleLayer0 = Node("ParticleLayer0", tempRoot, 0, 0, 100, 153);
        tempCard.background = Img("background", tempRoot, 0, 0, 100, 153, null);
        // The outline is again 12 larger than the 100 by 153 card and hidden at start.
        tempCard.outLineImage = Img("outLineImage", tempRoot, 0, 0, 112, 165, null);
        tempCard.outLineImage.gameObject.SetActive(false);
        tempCard.infoLabel = Label("infoLabel", tempRoot, 0, 0, "", 80);
        tempCard.ParticleLayer1 = Node("ParticleLayer1", tempRoot, 0, 0, 100, 153);
        // Transparent top layer that takes the pointer.
        tempCard.MoveLayer = Img("MoveLayer", tempRoot, 0, 0, 100, 153, null);
        // Alpha 0 hides it while the Image still receives raycasts, which are on by default, and
        // as the last child it is hit first.
        tempCard.MoveLayer.color = new Color(1, 1, 1, 0);
        return tempRoot.gameObject;
    }

    private static GameObject BuildTopTipsUI()
    {
        // Zero width: stretched across its parent, as GameUI's zero offsets expect.
        RectTransform tempRoot = Node("TopTipsUI", null, 0, 0, 0, 120);
        TopTipsUI tempUI = tempRoot.gameObject.AddComponent<TopTipsUI>();
        // Wired to this instance's OnClickHome, which calls PlayViewController's GoHome.
        tempUI.HomeBtn = Btn("HomeBtn", tempRoot, -310, -60, 80, 80, "TopTipsUI_Home", tempUI.OnClickHome);
        Image tempGold = Img("GoldBg", tempRoot, 250, -60, 200, 60, "TopTipsUI_Gold_Bg");
        // A 56-square coin, the same size FlyCoinController gives its flying coins, which can use
        // it as their target.
        tempUI.GoldTransform = Img("GoldTransform", tempGold.transform, -80, 0, 56, 56, "Coin").transform;
        tempUI.GoldLabel = Label("GoldLabel", tempGold.transform, 20, 0, "0", 36);
        return tempRoot.gameObject;
    }

    private static GameObject BuildTurntableMiniUI()
    {
        RectTransform tempRoot = Node("TurntableMiniUI", null, 0, 0, 140, 140);
        TurntableMiniUI tempUI = tempRoot.gameObject.AddComponent<TurntableMiniUI>();
        // The lucky wheel window is not part of the play screen: the button only shows its state.
        tempUI.WheelBtn = Img("WheelBtn", tempRoot, 0, 0, 140, 140, "TurntableMiniUI_Wheel").gameObject.AddComponent<Button>();
        return tempRoot.gameObject;
    }

    private static GameObject BuildEffect(string name)
    {
        GameObject tempObj = new GameObject(name);
        // SetTargetLowLayer on this component copies TargetLayer to every renderer in the tree.
        tempObj.AddComponent<ParticleLayerSet>();
        tempObj.AddComponent<Renderer>();
        return tempObj;
    }

    #endregion

    #region 弹窗

    private static GameObject BuildClueUI()
    {
        RectTransform tempRoot = Popup("ClueUI");
        ClueUI tempUI = tempRoot.gameObject.AddComponent<ClueUI>();
        // All panel content goes under MoveTransform while the Mask stays on the root, so moving
        // it leaves the dim backdrop in place.
        tempUI.MoveTransform = Node("MoveTransform", tempRoot, 0, 0, 750, 1334);
        Transform tempMove = tempUI.MoveTransform;
        Panel(tempMove, "CLUE");
        Label("Info", tempMove, 0, 60, "Reveal the theme", 32);
        // The pay and watch buttons, each 240 wide at x -140 and 140, span -260 to -20 and 20 to
        // 260, inside the 600-wide panel.
        Button tempPay = Btn("PayBtn", tempMove, -140, -120, 240, 100, "CommonTipUI_Little_Button0", tempUI.OnClickPay);
        Img("CoinIcon", tempPay.transform, -50, 0, 56, 56, "Coin");
        tempUI.PayCoinNumberLabel = Label("PayCoinNumberLabel", tempPay.transform, 30, 0, "0", 40);
        // The view sets the video button's sprite.
        tempUI.RVButtonBg = TextBtn("WatchBtn", tempMove, 140, -120, null, "FREE", tempUI.OnClickWatch).GetComponent<Image>();
        // The close button at 260, 210 is 40 in from the panel's top-right corner at 300, 250.
        Btn("CloseBtn", tempMove, 260, 210, 80, 80, "CommonTipUI_Close", tempUI.CloseTip);
        return tempRoot.gameObject;
    }

    private static GameObject BuildExtraUI()
    {
        RectTransform tempRoot = Popup("ExtraUI");
        ExtraUI tempUI = tempRoot.gameObject.AddComponent<ExtraUI>();
        tempUI.MoveTransform = Node("MoveTransform", tempRoot, 0, 0, 750, 1334);
        Transform tempMove = tempUI.MoveTransform;
        Panel(tempMove, "BONUS WORDS");
        Image tempBar = Img("ProgressBg", tempMove, 0, 70, 400, 40, "ExtraUI_Progress_Bg");
        // The fill image has the bar's full size and draws over its background, and the label
        // draws over both.
        tempUI.ProgressImage = Img("ProgressImage", tempBar.transform, 0, 0, 400, 40, "ExtraUI_Progress");
        tempUI.ProgressLabel = Label("ProgressLabel", tempBar.transform, 0, 0, "0/0", 28);
        tempUI.CoinTransform = Img("CoinTransform", tempMove, -40, -30, 56, 56, "Coin").rectTransform;
        // Zero-size node at the coin's centre.
        tempUI.CoinFlyParent = Node("CoinFlyParent", tempUI.CoinTransform, 0, 0);
        tempUI.AddGoldNumberLabel = Label("AddGoldNumberLabel", tempMove, 40, -30, "+0", 40);
        // The view sets the collect button's sprite.
        tempUI.CollectButton = TextBtn("CollectBtn", tempMove, 0, -150, null, "COLLECT", tempUI.OnClickCollect).GetComponent<Image>();
        Btn("CloseBtn", tempMove, 260, 210, 80, 80, "CommonTipUI_Close", tempUI.CloseTip);
        return tempRoot.gameObject;
    }

    private static GameObject BuildLevelCompleteUI()
    {
        RectTransform tempRoot = Popup("LevelCompleteUI");
        LevelCompleteUI tempUI = tempRoot.gameObject.AddComponent<LevelCompleteUI>();
        // Unlike the other popups there is no MoveTransform: the panel and labels are direct
        // children of the root.
        Panel(tempRoot, "LEVEL COMPLETE");
        tempUI.LevelLabel = Label("LevelLabel", tempRoot, 0, 70, "", 40);
        Img("CoinIcon", tempRoot, -50, -30, 56, 56, "Coin");
        tempUI.GoldLabel = Label("GoldLabel", tempRoot, 40, -30, "0", 40);
        // The Next button is not stored in any field; only its click handler links it to the view.
        TextBtn("NextBtn", tempRoot, 0, -150, "CommonTipUI_Little_Button0", "NEXT", tempUI.OnClickNext);
        return tempRoot.gameObject;
    }

    private static GameObject BuildGuideLayer()
    {
        RectTransform tempRoot = Node("GuideLayer", null, 0, 0, 750, 1334);
        // Order 300 draws this canvas above canvases with lower orders in the same sorting layer.
        tempRoot.gameObject.AddComponent<Canvas>().sortingOrder = 300;
        tempRoot.gameObject.AddComponent<UIWindowBase>();
        // No component of this prefab to call: a lambda without captures that finds the guide
        // when tapped.
        Btn("Overlay", tempRoot, 0, 0, 750, 1334, null, () => Singleton<GuideController>.Instance.HideGuide())
            .GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
        // A tap anywhere on the full-screen overlay hides the whole guide and puts the lifted
        // cells back.
        return tempRoot.gameObject;
    }

    #endregion
}
