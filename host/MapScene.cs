// Scene 1, "Map", as its scene file would hold it: the map pieces to buy with gems.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GameHost.Make;

namespace GameHost
{
    static class MapScene
    {
        public static void Build()
        {
            Obj("EventSystem", null, typeof(EventSystem));
            Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            Obj("Perm", null).AddComponent<scr_Perm>();
            var canvas = Obj("Canvas", null, typeof(RectTransform), typeof(Canvas));
            var map = Obj("Map", null).AddComponent<scr_Map>();
            map.allobjects = Enumerable.Range(1, 8).Select(i => Off(Label("MapPiece" + i, canvas.transform, "piece " + i).gameObject)).ToArray();
            map.txt_gemsOut = Label("txt_gemsOut", canvas.transform);
            map.txt_gems = Label("txt_gems", canvas.transform);
            map.but_Buy = Btn("but_Buy", canvas.transform, map, "Buy");
            map.txt_cost = Label("txt_cost", map.but_Buy.transform);
            map.but_BuyTrue = Spr("buy");
            map.but_BuyFalse = Spr("buy grey");
            map.creatimg = Img("creatimg", canvas.transform).gameObject;
            Btn("but_AddGems", canvas.transform, map, "getcoin");
            Btn("but_Back", canvas.transform, map, "Back");
        }
    }
}
