/*
 * Splits the range 1 to 100 into three back-to-back bands for the menu, back and click events,
 * sized by MenuPer and BackPer. The static Bound method then tests whether a value lies inside one
 * of those bands.
 */
using System;

namespace Valnotix.Business.ScriptHelper.Entitys
{
    class EventPloy
    {

        //Menu 事件概率
        public const int MENU_EVENT = 1;

        //Back 事件概率
        public const int BACK_EVENT = 2;

        //Click 事件概率
        public const int CLICK_EVENT = 3;

        /// <summary>
        /// MENU 的概率
        /// </summary>
        public int MenuPer = 20;

        /// <summary>
        ///  BACK 的概率
        /// </summary>
        public int BackPer = 10;

        /// <summary>
        /// Click 概率 
        /// </summary>
        public int ClickPer = 70;

        /// <summary>
        /// 判断点是否在给定的范围内
        /// </summary>
        public static Boolean Bound(int seed, Bound round)
        {
            // Both ends count as inside, so a value equal to Start or End matches.
            if (seed >= round.Start && seed <= round.End)
                return true;
            return false;
        }

        public Bound GetMenuBound()
        {
            return this.GetEventBound(MENU_EVENT);
        }

        public Bound GetBackBound()
        {
            return this.GetEventBound(BACK_EVENT);
        }

        public Bound GetClickBound()
        {
            return this.GetEventBound(CLICK_EVENT);
        }

        private Bound GetEventBound(int eventT)
        {
            // An unknown event code keeps these defaults and gets the whole range 1..100.
            int s = 1;
            int e = 100;

            switch (eventT)
            {
                case MENU_EVENT:
                    s = 1;
                    e = this.MenuPer;
                    break;
                case BACK_EVENT:
                    // With the defaults MenuPer 20 and BackPer 10, back covers 21..30.
                    s = this.MenuPer + 1;
                    e = s + this.BackPer - 1;
                    break;
                case CLICK_EVENT:
                    // Click takes whatever remains up to 100, for example 31..100 with the
                    // defaults.
                    s = this.MenuPer + this.BackPer + 1;
                    e = 100;
                    break;
            }

            return new Bound(s, e);

        }
    }



    /// <summary>
    /// A range whose Start and End are both included.
    /// </summary>
    class Bound
    {
        public int Start;
        public int End;

        public Bound(int start, int end)
        {
            this.Start = start;
            this.End = end;
        }
    }
}
