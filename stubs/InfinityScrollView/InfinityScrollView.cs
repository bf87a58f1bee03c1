// Stand-in for OneP's InfinityScrollView (OneP.InfinityScrollView): a vertical list of totalItem rows showing a few instances of its item prefab.
using System.Collections.Generic;
using UnityEngine;

namespace OneP.InfinityScrollView
{
    public class InfinityScrollView : MonoBehaviour
    {
        public GameObject prefab;
        public int totalItem;
        public int visibleItem = 4;
        public float itemSize = 100;
        List<InfinityBaseItem> rows;

        void Start()
        {
            if (rows == null)
            {
                JumpToIndex(0, 0);
            }
        }

        // shows the rows from index on, scrolled by offset rows
        public void JumpToIndex(int index, float offset)
        {
            if (rows == null)
            {
                rows = new List<InfinityBaseItem>();
                for (int i = 0; i < Mathf.Min(visibleItem, totalItem); i++)
                {
                    rows.Add(Instantiate(prefab, transform).GetComponent<InfinityBaseItem>());
                }
            }
            int first = Mathf.Max(0, Mathf.Min(index, totalItem - rows.Count));
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].transform.localPosition = new Vector3(0, (index + offset - first - i) * itemSize, 0);
                rows[i].Reload(this, first + i);
            }
        }
    }
}
