/*
 * Keeps the data of a 6 by 6 link grid in a LinkHelper and mirrors it onto 16 child objects under
 * root. Only the inner 4 by 4 cells are ever written, and a cell value is an item level, with 0
 * meaning empty. InitBoard fills the grid from a shuffled offset group, places the children, then
 * shows them. Later merges change the grid through RemoveItem and LevelUp, which also update the
 * touched item directly, while RandomPos and UpdateItems refresh every child from the grid.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Plugins;
using LinkGame;
using UnityEngine;

public class LinkBoard : GameBehaviour
{
    public Vector2 spacing;
    public Vector2 offset;
    public Transform root;
    public GameObject prefab;
    /// <summary>
    /// Key is a base level, and each array holds 16 offsets, one per inner cell, that are added to
    /// the game level; GetRandomGroup only draws from keys not above the requested level.
    /// </summary>
    private Dictionary<int, int[]> map;
    private LinkHelper linkHelper;

    public LinkBoard(){
        map = new Dictionary<int, int[]>();
        map.Add(7, new int[]{-6,-6,-6,-6,-6,-6,-6,-6,
                             -5,-5,-5,-5,-4,-4,-3,-1});
        map.Add(8, new int[]{-7,-7,-7,-7,-6,-6,-5,-5,
                             -5,-5,-5,-5,-3,-3,-2,-2});
        map.Add(9, new int[]{-8,-8,-8,-8,-6,-6,-6,-6,
                             -6,-6,-6,-4,-4,-3,-3,-1});

        linkHelper = new LinkHelper();
    }

    //初始化一局游戏
    public void InitBoard(int level)
    {
        RandomInit(level);
        InitItemsPos();
        UpdateItems();
    }

    //初始化每个道具位置，不会更新游戏数据
    private void InitItemsPos(){
        root.UpdateChild(16, (i,t)=>{
            var point = GetPointByIndex(i);
            t.transform.localPosition = GetPositionByPoint(point);
        });
    }

    //随机初始化棋盘数据(纯数据)LinkBoard
    private void RandomInit(int level){
        var group = GetRandomGroup(level);//随机得到16个数字，存在group里面
        // Only inner indices 1 to 4 are written below, so the outer ring of the new 6 by 6 array
        // keeps its default 0.
        linkHelper.Row = 6;
        linkHelper.Col = 6;
        linkHelper.LinkBoard = new int[6,6];
        for (int i = 0; i < group.Count; i++)
        {
            var point = GetPointByIndex(i);
            linkHelper.LinkBoard[point.X,point.Y] = group[i];//将随机得到的16个数字放到linkboard里面
        }
    }

    //重新随机位置
    public void RandomPos(){
        linkHelper.RandomPos();
        UpdateItems();
    }

    public void ClearBoard(){
        // Drops the grid, so UpdateItems, LevelUp and RemoveItem must not run until InitBoard
        // builds a new one.
        linkHelper.LinkBoard = null;
        root.ForeachChild((t)=>{
            t.gameObject.SetActive(false);
        });
    }

    //联线
    public List<Line> Link(LinkItem a, LinkItem b){
        return linkHelper.LinkLine(a.point,b.point);
    }

    //道具升级
    public void LevelUp(LinkItem linkItem)
    {
        // Grid and item are both bumped, so the data and the display stay in step without a full
        // UpdateItems.
        linkHelper.LinkBoard[linkItem.point.X,linkItem.point.Y]++;
        linkItem.SetLevel(linkItem.Level + 1);
    }

    //是否结束
    public bool IsWin(){
        // Each merge removes one item and keeps one, lowering the count by one, so a single
        // remaining item ends the round.
        return linkHelper.GetLeftCount() == 1;
    }

    //检查是否可以联合
    public List<Line> CheckIsAnyLink(){
        return linkHelper.CheckIsAnyLink();
    }

    //点是否存在
    public LinkItem GetItemByPoint(Point point){
        int i = GetIndexByPoint(point);
        print($"GetItemByPoint:{point} index:{i}");
        // Child order has to match index order, which InitItemsPos and UpdateItems set up with the
        // same index mapping.
        if (root.childCount > i)
        {
            return root.GetChild(i).GetComponent<LinkItem>();
        }
        return null;
    }

    //通过点得到位置
    public Vector3 GetPositionByPoint(Point point){
        // Centers the grid on offset, with Y growing downward: with Row 6, X 1 gives
        // (1-3)*spacing.x + spacing.x/2 = -1.5 spacing.x, X 4 gives +1.5, and Y 1 gives +1.5
        // spacing.y; border cells 0 and 5 land one spacing beyond the items.
        float x = point.X - linkHelper.Row / 2f;
        float y = linkHelper.Col / 2f - point.Y;
        x *= spacing.x;
        y *= spacing.y; 
        return new Vector3(x + spacing.x/2 + offset.x, y - spacing.y/2 + offset.y, 0);
    }

    //通过序列得到点
    //index = 0,1,2...
    private Point GetPointByIndex(int index){
        // Index runs row-major over the inner 4 by 4 with a +1 shift past the border: index 5
        // gives X = 5 % 4 + 1 = 2 and Y = 5 / 4 + 1 = 2, and GetIndexByPoint inverts it as 4 *
        // (2-1) + 2 - 1 = 5.
        int row = index % (linkHelper.Row-2) + 1;
        int col = index / (linkHelper.Row-2) + 1;
        return new Point(row, col);
    }

    //通过点得到序列
    //index = 0,1,2...
    private int GetIndexByPoint(Point point){
        return (linkHelper.Row-2) * (point.Y-1) + point.X-1;
    }

    //更新道具显示
    public void UpdateItems(){
        root.UpdateChild(16, (i,tran)=>{
            var point = GetPointByIndex(i);
            var lv = linkHelper.LinkBoard[point.X,point.Y];
            var go = tran.gameObject;
            // An emptied cell hides its child instead of destroying it, so the same 16 children
            // serve every board.
            if (lv > 0)
            {
                var item = go.GetComponent<LinkItem>();
                item.SetLevel(lv);
                item.SetPoint(point);
                item.SetSelect(false);
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        });
    }

    //移除道具
    public void RemoveItem(LinkItem item)
    {
        // Zeroing the cell is what marks it empty in the grid; any later UpdateItems keeps this
        // child hidden.
        linkHelper.LinkBoard[item.point.X, item.point.Y] = 0;
        item.gameObject.SetActive(false);
    }

    //随机生成匹配16个位置
    public List<int> GetRandomGroup(int level)
    {
        var levels = new List<int>();

        var keys = map.Keys.Where((lv)=>{return lv <= level;}).ToList();//可以理解为，有可能level是12，但是map里面没有12，那么这一局就抽11的组合
        int key = GetRandomItem(keys);
        var offsets = map[key].ToList();
        // Removing a random index each round shuffles the 16 offsets: level 9 with key 9 yields
        // levels from 9-8 = 1 up to 9-1 = 8 in random order.
        while (offsets.Count > 0)
        {
            int i = Random.Range(0, offsets.Count);//随机的整数索引
            levels.Add(level + offsets[i]);//level為最高道具等級，offsets是對應的組合
            offsets.RemoveAt(i);
        }
        return levels;
    }

    //(泛型)简单实现（getranditem<int>(keys)）
    private T GetRandomItem<T>(List<T> list){
        // With int bounds the upper bound is excluded, so i covers every index; the list must hold
        // at least one entry.
        int i = Random.Range(0,list.Count);
        return list[i];
    }
}
