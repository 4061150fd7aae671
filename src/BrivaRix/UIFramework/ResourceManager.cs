/*
 * Fills four static, name-keyed tables from Resources when LoadAll is called: two UI prefabs under
 * fixed keys, every effect prefab and sprite under its asset name, and text styles parsed from a
 * pipe-separated text asset. Readers of the pools depend on LoadAll having run first, since until
 * then the dictionaries are empty.
 */
using System;
using System.Collections.Generic;
using BrivaRix.HiBase.Common;
using UnityEngine;

namespace BrivaRix.UIFramework
{
    /// <summary>
    /// 资源池：预制体、特效、图片、文字样式，启动时从 Resources 读取
    /// </summary>
    public static class ResourceManager
    {
        public static Dictionary<string, GameObject> PrefabPool = new Dictionary<string, GameObject>();
        public static Dictionary<string, GameObject> EffectPool = new Dictionary<string, GameObject>();
        public static Dictionary<string, Sprite> TexturePool = new Dictionary<string, Sprite>();
        public static Dictionary<string, TextData> TextDataPool = new Dictionary<string, TextData>();

        public static void LoadAll()
        {
            PrefabPool["TopTipsUI"] = Resources.Load<GameObject>("UIPrefabs/TopTipsUI/TopTipsUI");
            PrefabPool["TurntableMiniUI"] = Resources.Load<GameObject>("UIPrefabs/TurntableMiniUI/TurntableMiniUI");
            // Keys are asset names, so a second asset with the same name overwrites the first.
            foreach (GameObject tempObj in Resources.LoadAll<GameObject>("UIPrefabs/Effect"))
            {
                EffectPool[tempObj.name] = tempObj;
            }
            foreach (Sprite tempSprite in Resources.LoadAll<Sprite>("Textures"))
            {
                TexturePool[tempSprite.name] = tempSprite;
            }
            // 每行一个样式：Key|Value|#RRGGBBAA|字体|字号，# 开头为注释
            foreach (string tempLine in Resources.Load<TextAsset>("Data/TextStyles").text.Split('\n'))
            {
                string line = tempLine.Trim();
                // Trim also strips the carriage return that Split('\n') leaves on CRLF text, so
                // such lines still parse and blank ones are skipped.
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] tempParts = line.Split('|');
                // The colour is read as hex after dropping '#', so #FF8000FF gives 0xFF8000FF and
                // the shifts below yield red 1, green 128/255, blue 0 and alpha 1.
                uint tempRgba = Convert.ToUInt32(tempParts[2].TrimStart('#'), 16);
                TextDataPool[tempParts[0]] = new TextData
                {
                    Value = tempParts[1],
                    FontColor = new Color((tempRgba >> 24) / 255f, ((tempRgba >> 16) & 255) / 255f, ((tempRgba >> 8) & 255) / 255f, (tempRgba & 255) / 255f),
                    TextFont = tempParts[3].Length > 0 ? Resources.Load<Font>("Fonts/" + tempParts[3]) : null,
                    FontSize = int.Parse(tempParts[4]),
                };
            }
        }
    }
}
