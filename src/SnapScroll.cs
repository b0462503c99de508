/*
 * Abstract snapping carousel on a ScrollRect: the content's children are two skipped extras, the
 * real items, then two more extras, and item i is centered when the content sits at x = -164.5 *
 * i. Initialize tags each item with its index, lets the subclass pick the start index, computes
 * the positions, jumps there and reports the selection. After a drag, once horizontal speed drops
 * under 35, the nearest item is chosen and Update lerps the content to it. Tapping an item snaps
 * to it, and tapping the already selected one calls OnClickOverCircleItem, while subclasses react
 * to selection through OnSelectedScrollItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public abstract class SnapScroll : MonoBehaviour
{
	public ScrollRect scrollRect;
	public RectTransform content;
	public float[] itemsX;
	public string[] itemsXNames;

	private Vector2 vectorCenter = new Vector2();

	private const int EMPTY_ITEMS = 4;

	private bool isDragEnded = false;

	private bool snapToCircle = false;
	private float snapMinimum, snapMaximum;
	private const float DURATION = 4f; // Speed Duration of animation.
	private const float SPEED = 25f;
	private int currentSnapSelectedIndex = 0;
	private int previousSnapSelectedIndex = 0;

	private const float VELOCITY_MIN_STEP = 35f;
	private const float ZERO_F = 0;

	private float startTime;

	private bool makeItemCenterWhenYouScroll = false;
	private float startTimeUpdateCircle = 0;

	public void Initialize()
	{
		SetIndexOnEvertScrollItem();

		currentSnapSelectedIndex = SetCurrentSnapSelectedIndex();

		InitializeItemsX();

		UpdateSelectedSnapItem();

		OnSelectedScrollItem();
	}

	private void InitializeItemsX()
	{
		itemsX = new float[GetScrollItemsCount()];
		for (int a = 0; a < GetScrollItemsCount(); a++)
		{
			itemsX[a] = SelectItem(a);
		}
	}

	public abstract int SetCurrentSnapSelectedIndex();
	public abstract void OnSelectedScrollItem();
	public abstract void OnClickOverCircleItem();

	private void Update()
	{
		if (isDragEnded)
		{
			if (IsPositive(scrollRect.velocity.x))
			{
				// Only a nonzero speed below 35 in either direction triggers the snap; while the
				// content moves faster it keeps coasting, and this check repeats each frame.
				if (scrollRect.velocity.x < VELOCITY_MIN_STEP)
				{
						SnapScrollAlorithm();
				}
			}

			if (IsNegative(scrollRect.velocity.x))
			{
				if (scrollRect.velocity.x > -VELOCITY_MIN_STEP)
				{
						SnapScrollAlorithm();
				}
			}
		}

		if (snapToCircle)
		{
			// Elapsed time is scaled by 25/4 = 6.25 and Lerp clamps at 1, so the animation ends
			// about 0.16 seconds after Snap.
			float distance = ((Time.time - startTime) / DURATION) * SPEED;

			vectorCenter.x = Mathf.Lerp(snapMinimum, snapMaximum, distance);
			content.anchoredPosition = vectorCenter;

			// Once the end is reached, the selection is reported and the exact-position hold
			// starts.
			if (Mathf.Abs(snapMaximum - vectorCenter.x) < float.Epsilon)
			{
				snapToCircle = false;
				makeItemCenterWhenYouScroll = true;
				OnSelectedScrollItem();
			}
		}

		if (!snapToCircle && makeItemCenterWhenYouScroll)
		{
			FixedFloatCompareBug();
		}
	}

	private void SnapScrollAlorithm()
    {
		// Cleared first so the search runs once per released drag.
		isDragEnded = false;

		for (int a = 0; a < itemsX.Length; a++)
		{
			float difference = content.anchoredPosition.x - itemsX[a];

			// itemsX falls as the index rises, so the first item left of the content's x brackets
			// it with the item before; e.g. x = -200 lies between -164.5 and -329, giving
			// distances 35.5 and 129, so index 1 wins.
			if (difference > 0)
			{
				// Content past the first item selects it without starting a snap animation.
				if (a == 0)
				{
					currentSnapSelectedIndex = 0;
					OnSelectedScrollItem();
					break;
				}

				float differencePrevious = (content.anchoredPosition.x - itemsX[a - 1]) * -1;

				currentSnapSelectedIndex = a;

				if (differencePrevious < difference)
				{
					currentSnapSelectedIndex = a - 1;
				}

				Snap(content.anchoredPosition.x, itemsX[currentSnapSelectedIndex]);

				break;
			}

			// Content beyond the last item selects the last one, also without a snap.
			if (a == itemsX.Length - 1 && difference < 0)
			{
				currentSnapSelectedIndex = itemsX.Length - 1;
				OnSelectedScrollItem();
			}
		}
	}

	private void FixedFloatCompareBug()
	{
		// Re-pins the content to the selected item's exact x each frame until 0.5 seconds of frame
		// time have added up, then stops.
		UpdateSelectedSnapItem();
		startTimeUpdateCircle += Time.deltaTime;

		if (startTimeUpdateCircle > 0.5f)
		{
			startTimeUpdateCircle = 0;
			makeItemCenterWhenYouScroll = false;
		}
	}

	private void Snap(float min, float max)
	{
		snapMinimum = min;
		snapMaximum = max;
		startTime = Time.time;
		snapToCircle = true;
		startTimeUpdateCircle = 0;
		makeItemCenterWhenYouScroll = false;
	}

	private void UpdateSelectedSnapItem()
	{
		vectorCenter.x = itemsX[currentSnapSelectedIndex];
		content.anchoredPosition = vectorCenter;
	}

	private float SelectItem(float item)
	{
		// Works out to -165*i + 0.5*i = -164.5*i; e.g. index 2 sits at -329.
		float constOffset = item * 0.5f;
		return (-165f * item + constOffset);
	}

	private int GetScrollItemsCount()
	{
		// Children minus the four extras, two at each end.
		return content.childCount - EMPTY_ITEMS;
	}

	public void OnEndDrag(UnityEngine.EventSystems.BaseEventData eventData)
	{
		isDragEnded = true;
	}

	public void OnBeginDrag(UnityEngine.EventSystems.BaseEventData eventData) // Don't delete !
	{
		// A new drag cancels both the animation and the hold, so neither one fights the user's
		// drag.
		snapToCircle = false;
		makeItemCenterWhenYouScroll = false;
	}

	public void ClickOverScrollButton(GameObject obj)
	{
		if (!scrollRect.enabled) return;

		previousSnapSelectedIndex = currentSnapSelectedIndex;

		string objectName = obj.name;
		// Every digit in the name is joined, so names must carry no digits besides the _index
		// suffix added by SetIndexOnEvertScrollItem; otherwise the index is wrong, or int.Parse
		// throws when there are none.
		string number = new string(objectName.Where(c => char.IsDigit(c)).ToArray());
		int num = int.Parse(number);

		currentSnapSelectedIndex = num;

		Snap(content.anchoredPosition.x, itemsX[num]);

		// Compared with the index from before the click, so tapping the item that is already
		// selected triggers the action.
		if (previousSnapSelectedIndex == num)
		{
			OnClickOverCircleItem();
		}
	}

	public bool IsPositive(float number)
	{
		return number > 0;
	}

	public bool IsNegative(float number)
	{
		return number < 0;
	}

	private void SetIndexOnEvertScrollItem()
	{
		itemsXNames = new string[GetScrollItemsCount()];

		int a = 0;
		for (int b = EMPTY_ITEMS/2; b < content.childCount - EMPTY_ITEMS/2; b++)
		{
			var obj = content.GetChild(b);
			// Appends _index to the item's name, which ClickOverScrollButton later reads back.
			obj.name += "_" + a;

			itemsXNames[a] = content.GetChild(b).GetComponent<SnapScrollItemName>().GetScrollItemName;

			a++;
		}
	}

	public void UnblockScrollGUI(bool unblock)
	{
		scrollRect.enabled = unblock;
	}

	public string CurrentSnapSelectedItemName
	{
		get
		{
			return itemsXNames[currentSnapSelectedIndex];
		}
	}

	public int CurrentSnapSelectedIndex
	{
		get
		{
			return currentSnapSelectedIndex;
		}
	}
}
