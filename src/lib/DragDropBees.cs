/*
 * A DragDrop variant that shows a matched pair by swapping the drag's sprite to a colored one
 * instead of recoloring the panel. Reset puts the gray sprite back. Loading, checking, effects and
 * saving are inherited unchanged.
 */
using UnityEngine;
using UnityEngine.UI;



namespace lib
{ 
    public class DragDropBees : DragDrop
    {
       
        
        public Sprite[] colorSprites;
        public Sprite graySprite;
       

        
        public override void checkPairs(GameObject item)
        {
         
            if (item.transform.childCount != 0)
            {
                if (item.GetComponent<DropPanel>().PairId == item.GetComponent<DropPanel>().transform.GetChild(0).GetComponent<Drag>().PairId)
                {
                    if (item.GetComponent<DropPanel>().capitalize)
                        item.GetComponent<DropPanel>().transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = ExtensionManager.UppercaseFirst(item.GetComponent<DropPanel>().transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text);


                    item.GetComponent<DropPanel>().transform.GetChild(0).GetComponent<Drag>().correct = true;
                    item.GetComponent<CanvasGroup>().blocksRaycasts = false;
                    // colorSprites is indexed by PairId - 1, so PairIds start at 1 and the array
                    // needs one entry per id; PairId 1 uses colorSprites[0]. The panel color is
                    // left as it is.
                    item.GetComponent<DropPanel>().transform.GetChild(0).GetComponent<Image>().sprite = colorSprites[(item.GetComponent<DropPanel>().PairId -1)];
                
                    activityData.score++;
                }
            }
        }

        public override void resetDrags(GameObject item)
        {

            if (item.GetComponent<DropPanel>().capitalize && item.transform.childCount != 0)
                item.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = ExtensionManager.LowercaseFirst(item.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);

            // The sprite is grayed before the child is reparented, because after the move it is no
            // longer this panel's child. Unlike the base, the panel color is not restored.
            if (item.GetComponent<DropPanel>().transform.childCount > 0)
            {
                item.GetComponent<DropPanel>().transform.GetChild(0).GetComponent<Image>().sprite = graySprite;
            }

            item.GetComponent<CanvasGroup>().blocksRaycasts = true;

            if (item.transform.childCount != 0)
            {
                item.transform.GetChild(0).transform.SetParent(item.transform.GetChild(0).GetComponent<Drag>().startingPanel);
            }
        }
        

    }
}
