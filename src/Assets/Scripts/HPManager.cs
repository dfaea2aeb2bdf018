/*
 * Keeps the hearts shown on screen: setHP sets both the cap and the current value, healHP adds up
 * to the cap, and HPHit adds d (negative for damage) without going below zero. Each call redraws
 * the label.
 */
using UnityEngine;
///////////////////////////////////////////
// HPManager 체력(하트) 관리자
///////////////////////////////////////////
public class HPManager : MonoBehaviour
{
    public UILabel UL;
    int hp;
    int max;

    public void setHP(int n)
    {
        max = n;
        hp = n;
        Show();
    }

    public void healHP(int n)
    {
        hp = System.Math.Min(hp + n, max);
        Show();
    }

    // 체력이 모두 닳으면 true
    public bool HPHit(int d)
    {
        hp = System.Math.Max(hp + d, 0);
        Show();
        return hp <= 0;
    }

    void Show()
    {
        UL.text = hp > 0 ? new string('♥', hp) : "-";
    }
}
