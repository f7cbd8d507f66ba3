/*
 * Serializable plain record of player progress fields; it has no logic, so whatever reads or
 * writes it decides what each field means.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
class Data
{
    public int i_level;
    public int i_best;
    public int i_money;
    public int index;
    public bool max;
    public int i_selectedSkin;
    public bool bl_setVibrate;
    public List<int> skins;
	public bool pushnotstart = false;
	public bool accept = false;
    //以下是为了数据统计添加的内容
    public int shopcoin = 0;
}
