/*
 * Shows a long data list in a ScrollRect through a small pool of recycled item objects. SetScroll
 * measures the prefab, works out items per line, line count and pool size, then sizes items and
 * content and draws the pool from ObjectGenerator. Each Update compares the scroll-axis normalized
 * position with the last frame and calls OnListStart or OnListEnd, which move items between the
 * ends of the ordered pool and give them new data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class DynamicScroll<T> : ScrollRect
{
    [HideInInspector]
    protected List<DynamicScrollItem<T>> items = new List<DynamicScrollItem<T>>();

    /// <summary>
    /// Prefab rect size, later adjusted by SetItemSize; positions, overlap tests and sizeDelta all
    /// use it.
    /// </summary>
    private Vector2 itemSize;
    private int itemCountInContentRect;
    private int lineCount;
    private GameObject lastItemObject;

    [Header("DynamicScroll")]
    [SerializeField]
    private float spacing = 0f;
    [SerializeField]
    private bool fillItemSize = false;
    [SerializeField]
    private bool setPosByContentSize = false;
    [SerializeField]
    private bool setAutoItemCount = false;

    [SerializeField]
    [Range(1, 100)]
    private int itemCountInLine = 0;
    [SerializeField]
    private ScrollType scrollType;

    [HideInInspector]
    protected List<T> dataList;
    [HideInInspector]
    protected float preScrollValue = 0;
    [HideInInspector]
    protected Vector2 viewportSize;

    protected override void Start()
    {
        base.Start();
        // Taken from the content rect at Start; later layout treats it as the visible area.
        viewportSize = new Vector2(content.rect.width, content.rect.height);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        RefreshAllItem();
    }

    public void SetScroll(List<T> dataList, DynamicScrollItem<T> itemPrefab, RectTransform lastItem = null)
    {
        if (dataList == null)
        {
            return;
        }

        if (!Application.IsPlaying(this))
        {
            return;
        }

        RectTransform rectTransform = itemPrefab.GetComponent<RectTransform>();
        itemSize = new Vector2(rectTransform.rect.width, rectTransform.rect.height);

        this.dataList = dataList;
        int itemListCount = dataList.Count;
        if (lastItem != null)
        {
            itemListCount += 1;
        }

        SetAutoItemCount();

        // Rounds up: 10 slots at 3 per line give 3 full lines plus a partial one, so 4.
        lineCount = (itemListCount % itemCountInLine) > 0 ? itemListCount / itemCountInLine + 1 : itemListCount / itemCountInLine;
        // Uses the prefab size before SetItemSize: an 800-wide viewport and 200-wide items give 4
        // + 2 = 6 lines, so 18 pooled items at 3 per line.
        itemCountInContentRect = scrollType == ScrollType.Vertical
            ? (int)(viewportSize.x / itemSize.x) + 2
            : (int)(viewportSize.y / itemSize.y) + 2;
        itemCountInContentRect *= itemCountInLine;

        // Item size depends on itemCountInLine, and content size on both item size and lineCount.
        SetItemSize();
        SetContentSize();
        GenerateItem(itemPrefab, lastItem);
    }

    void GenerateItem(DynamicScrollItem<T> itemPrefab, RectTransform lastItem)
    {
        for (int i = 0; i < items.Count; i++)
        {
            ObjectGenerator.Instance.UnActiveObject(items[i].gameObject);
        }
        items.Clear();
        if (lastItemObject != null)
        {
            ObjectGenerator.Instance.UnActiveObject(lastItemObject);
            lastItemObject = null;
        }

        int dataIndex = 0;
        // The pool never exceeds the data count, so a short list gets one object per entry.
        while (items.Count < dataList.Count && items.Count < itemCountInContentRect)
        {
            DynamicScrollItem<T> item = ObjectGenerator.Instance.GenerateObject(itemPrefab.gameObject, content).GetComponent<DynamicScrollItem<T>>();
            RectTransform rectItem = item.GetComponent<RectTransform>();
            rectItem.anchorMin = new Vector2(0f, 1f);
            rectItem.anchorMax = new Vector2(0f, 1f);

            SetItemTransform(rectItem, dataIndex);
            item.SetData(dataList[dataIndex], dataIndex, this);
            items.Add(item);

            dataIndex++;
        }

        // Placed in the slot after the data but kept out of items, so recycling never moves it; the
        // next SetScroll hands it back with the items.
        if (lastItem != null)
        {
            lastItemObject = ObjectGenerator.Instance.GenerateObject(lastItem.gameObject, content);
            RectTransform rectItem = lastItemObject.GetComponent<RectTransform>();
            rectItem.anchorMin = new Vector2(0f, 1f);
            rectItem.anchorMax = new Vector2(0f, 1f);
            SetItemTransform(rectItem, dataList.Count);
        }
    }

    void SetAutoItemCount()
    {
        if (!this.setAutoItemCount)
        {
            return;
        }

        itemCountInLine = 0;
        float sumSize = this.spacing;
        float viewSize = scrollType == ScrollType.Vertical ? viewportSize.y : viewportSize.x;
        float width = scrollType == ScrollType.Vertical ? itemSize.y : itemSize.x;

        // Counts spacing-plus-item steps until the total reaches the view size, then takes back
        // the overshooting one: a 500 view, 100 items and 10 spacing run 120, 230, 340, 450, 560,
        // count 5 and keep 4.
        while (sumSize < viewSize)
        {
            sumSize += width + this.spacing;
            itemCountInLine++;
        }
        itemCountInLine--;
        itemCountInLine = Mathf.Max(1, itemCountInLine);
    }

    void SetItemTransform(RectTransform item, int index)
    {
        item.sizeDelta = itemSize;
        item.anchoredPosition = GetItemPosition(index);
    }

    /// <summary>
    /// Splits the index into a line (index / itemCountInLine) and a slot in it; in Vertical mode
    /// lines advance along x and slots down y, otherwise the reverse.
    /// </summary>
    Vector2 GetItemPosition(int index)
    {
        int lineIndex = index / itemCountInLine;
        int itemIndex = index % itemCountInLine;

        Vector2 itemPosition;

        if (scrollType == ScrollType.Vertical)
        {
            float lineSize = content.rect.width / lineCount;
            float itemSize = content.rect.height / itemCountInLine;

            if (setPosByContentSize)
            {
                itemPosition = new Vector2((lineSize * 0.5f) + (lineSize * lineIndex), -((itemSize * 0.5f) + (itemSize * itemIndex)));
            }
            else
            {
                itemPosition = new Vector2(this.itemSize.x, -this.itemSize.y) / 2f + new Vector2(spacing + this.itemSize.x * lineIndex + spacing * lineIndex, -(spacing + this.itemSize.y * itemIndex + spacing * itemIndex));
            }
        }
        else
        {
            float itemSize = content.rect.width / itemCountInLine;
            float lineSize = content.rect.height / lineCount;

            if (setPosByContentSize)
            {
                itemPosition = new Vector2((itemSize * 0.5f) + (itemSize * itemIndex), -((lineSize * 0.5f) + (lineSize * lineIndex)));
            }
            else
            {
                itemPosition = new Vector2(this.itemSize.x, -this.itemSize.y) / 2f + new Vector2(spacing + this.itemSize.x * itemIndex + spacing * itemIndex, -(spacing + this.itemSize.y * lineIndex + spacing * lineIndex));
            }
        }

        return itemPosition;
    }

    void SetItemSize()
    {
        if (this.scrollType == ScrollType.Vertical)
        {
            // A 1000 width, spacing 10 and 3 per line leave 960, so 320 each when filling, else at
            // most the prefab width.
            float curWidth = this.viewportSize.x - (spacing * (itemCountInLine + 1));

            float width = this.fillItemSize
                ? curWidth / this.itemCountInLine
                : Mathf.Min(curWidth / this.itemCountInLine, this.itemSize.x);

            this.itemSize = new Vector2(width, this.itemSize.y);
        }
        else
        {
            float curHeight = this.viewportSize.y - (spacing * (itemCountInLine + 1));

            float height = this.fillItemSize
                ? curHeight / this.itemCountInLine
                : Mathf.Min(curHeight / this.itemCountInLine, this.itemSize.y);

            this.itemSize = new Vector2(this.itemSize.x, height);
        }
    }

    void SetContentSize()
    {
        content.transform.localPosition = new Vector2(0f, 0f);

        float lineSize;

        if (this.scrollType == ScrollType.Vertical)
        {
            // Negative when all lines outspan the viewport: four 200-wide lines with spacing 10
            // span 850, so an 800 viewport gives -50 and the right edge moves out 50.
            lineSize = this.viewportSize.x - (spacing * (lineCount + 1) + this.itemSize.x * lineCount);
            content.offsetMax = new Vector2(-lineSize, 0);
        }
        else
        {
            lineSize = this.viewportSize.y - (spacing * (lineCount + 1) + this.itemSize.y * lineCount);
            content.offsetMin = new Vector2(0, lineSize);
        }
    }

    private void Update()
    {
        if (scrollType == ScrollType.Vertical)
        {
            // Vertical mode tracks the x position: rising brings later data in, falling brings
            // earlier data in.
            if (preScrollValue < this.normalizedPosition.x)
            {
                OnListEnd();
            }
            else if (preScrollValue > this.normalizedPosition.x)
            {
                OnListStart();
            }
            preScrollValue = this.normalizedPosition.x;
        }
        else
        {
            if (preScrollValue < this.normalizedPosition.y)
            {
                OnListStart();
            }
            else if (preScrollValue > this.normalizedPosition.y)
            {
                OnListEnd();
            }

            preScrollValue = this.normalizedPosition.y;
        }
    }

    void OnListStart()
    {
        // Expresses the visible area as a centre and size in content space, the form IsOverlap
        // expects.
        Vector2 pos = scrollType == ScrollType.Vertical
            ? new Vector2(-content.transform.localPosition.x, content.transform.localPosition.y)
            : new Vector2(content.transform.localPosition.x, -content.transform.localPosition.y);
        Vector2 center = new Vector2(viewportSize.x, -viewportSize.y) / 2;
        Rect viewRect = new Rect(pos + center, viewportSize);

        // The increment and decrement cancel, so i stays on the last item and each pass recycles
        // the current last one until the break.
        for (int i = items.Count - 1; i >= 0; i++, i--)
        {
            DynamicScrollItem<T> item = items[i];
            RectTransform rect = item.GetComponent<RectTransform>();
            Rect itemRect = new Rect(rect.localPosition, itemSize);
            if (IsOverlap(viewRect, itemRect) || items[0].index <= 0)
            {
                break;
            }

            // Takes the index before the first item and moves to the front: items 5..14 with 14
            // off screen become 4..13.
            int newIndex = items[0].index - 1;
            SetItemTransform(rect, newIndex);
            item.SetData(dataList[newIndex], newIndex, this);

            items.RemoveAt(i);
            items.Insert(0, item);
        }
    }

    void OnListEnd()
    {
        Vector2 pos = scrollType == ScrollType.Vertical
            ? new Vector2(-content.transform.localPosition.x, content.transform.localPosition.y)
            : new Vector2(content.transform.localPosition.x, -content.transform.localPosition.y);
        Vector2 center = new Vector2(viewportSize.x, -viewportSize.y) / 2;
        Rect viewRect = new Rect(pos + center, viewportSize);

        // Here i stays at 0, so each pass sends the current first item to the end with the index
        // after the last.
        for (int i = 0; i < items.Count; i--, i++)
        {
            DynamicScrollItem<T> item = items[i];
            RectTransform rect = item.GetComponent<RectTransform>();
            Rect itemRect = new Rect(rect.localPosition, itemSize);
            if (IsOverlap(viewRect, itemRect) || items[items.Count - 1].index >= dataList.Count - 1)
            {
                break;
            }

            int newIndex = items[items.Count - 1].index + 1;
            SetItemTransform(rect, newIndex);
            item.SetData(dataList[newIndex], newIndex, this);

            items.RemoveAt(i);
            items.Add(item);
        }
    }

    /// <summary>
    /// Positions are centres: rects overlap when, on each axis, centres are no further apart than
    /// half the summed sizes; widths 800 and 200 overlap up to 500 apart.
    /// </summary>
    private bool IsOverlap(Rect r1, Rect r2)
    {
        float width = (r1.width + r2.width) / 2;
        if (Mathf.Abs(r1.position.x - r2.position.x) > width)
        {
            return false;
        }

        float height = (r1.height + r2.height) / 2;
        if (Mathf.Abs(r1.position.y - r2.position.y) > height)
        {
            return false;
        }

        return true;
    }

    public void RefreshAllItem()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].Refresh();
        }
    }

    public void MoveScrollByIndex(int index)
    {
        if (dataList == null || index >= dataList.Count)
        {
            return;
        }

        Vector2 downRightPosition = GetItemPosition(index);

        if (scrollType == ScrollType.Vertical)
        {
            // Far outside 0..1, so the next Update sees a forward move and runs OnListEnd around
            // the new position.
            preScrollValue = -100.0f;

            // An item at x 530 in an 800 viewport gives a content x of -130.
            float contentXPos = -downRightPosition.x + viewportSize.x / 2f;
            content.anchoredPosition = new Vector2(contentXPos, content.anchoredPosition.y);
        }
        else
        {
            // Above any usual value, so OnListEnd runs here too.
            preScrollValue = 100.0f;

            float contentYPos = -downRightPosition.y - viewportSize.y / 2f;
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, contentYPos);
        }
    }
}
