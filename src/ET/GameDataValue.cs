/*
 * One flying item of the find-the-items game (MainGameUI.A). MainGameUI.StartBtnOnClick gives it
 * its atlas, sprite and GoodsData through Init; a click on its "Sprite" child checks it against
 * the wanted list.
 */
using UnityEngine;

namespace ET
{
    public class GameDataValue : MonoBehaviour
    {
        /// <summary>
        /// False while a click is being resolved (UIMainPanel then refuses to put the prop back).
        /// </summary>
        public static bool canClick = true;

        public int atlasIndex;
        public int spriteIndex;
        public GoodsData data;

        private void Awake()
        {
            UIEventListener.Get(transform.Find("Sprite").gameObject).onClick = SpriteOnClick;
        }

        public void Init(int atlasIndex, int spriteIndex, GoodsData data)
        {
            this.atlasIndex = atlasIndex;
            this.spriteIndex = spriteIndex;
            this.data = data;
        }

        /// <summary>
        /// A wanted item is marked found, hidden and counted in the orders. A wrong one is an
        /// error (GameClick counts it), unless the see-through prop is selected: then the error is
        /// taken back and the prop is spent. SetTitleInfo then updates the title and decides
        /// win or loss.
        /// </summary>
        private void SpriteOnClick(GameObject go)
        {
            MainGameUI game = MainGameUI.instance;
            if (game.gameIsStart != 2 || data.isFind || !canClick)
            {
                return;
            }
            canClick = false;
            if (game.GameClick(atlasIndex))
            {
                data.isFind = true;
                gameObject.SetActive(false);
                game.UpdateDingDang(atlasIndex, spriteIndex);
                game.SetDingDangUI();
            }
            else if (UIMainPanel.instance.isSelect)
            {
                game.errorCount--;
                UIMainPanel.instance.SetOpCenterInit();
            }
            game.SetTitleInfo();
            canClick = true;
        }
    }
}
