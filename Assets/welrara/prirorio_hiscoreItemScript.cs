/*
 * Shows one row of the high score list: name, date and points labels, with the points split into a
 * large part and a small last-two-digits part, and text drawn white when highlighted or black
 * otherwise.
 */
using UnityEngine;

namespace welrara
{
    public class prirorio_hiscoreItemScript : MonoBehaviour
    {
        public UISprite medalSp;
        public UILabel nameSp;
        public UILabel dateSp;
        public UILabel pointsSpS;
        public UILabel pointsSpL;
        public UILabel pointsSpFix;
        public UILabel rankSP;

        public void setName(string nam)
        {
            nameSp.text = nam;
        }

        public void setDate(string dat)
        {
            dateSp.text = dat;
        }

        /// <summary>
        /// "12000" becomes "120" large and "00" small. A value of two or fewer characters goes
        /// wholly to the small label and leaves the large label's text unchanged. The large label
        /// is then placed 20 units left of the small one.
        /// </summary>
        public void setPoints(string pts)
        {
            string rest;
            if (pts.Length > 2)
            {
                rest = pts.Substring(pts.Length - 2);
                pointsSpL.text = pts.Substring(0, pts.Length - 2);
                pointsSpS.text = rest;
            }
            else
            {
                pointsSpS.text = pts;
            }

            Vector3 aPos = pointsSpL.transform.localPosition;
            aPos.x = pointsSpS.transform.localPosition.x - 20f;
            pointsSpL.transform.localPosition = aPos;
        }

        /// <summary>
        /// rankSP is optional; Unity's object-to-bool test skips it when it is not assigned.
        /// </summary>
        public void hilite(bool para)
        {
            if (para)
            {
                if (rankSP)
                {
                    rankSP.color = Color.white;
                }

                nameSp.color = Color.white;
                dateSp.color = Color.white;
                pointsSpS.color = Color.white;
                pointsSpL.color = Color.white;
                pointsSpFix.color = Color.white;
            }
            else
            {
                if (rankSP)
                {
                    rankSP.color = Color.black;
                }

                nameSp.color = Color.black;
                dateSp.color = Color.black;
                pointsSpS.color = Color.black;
                pointsSpL.color = Color.black;
                pointsSpFix.color = Color.black;
            }
        }
    }
}
