/*
 * Animal carousel for the main menu: selecting an item shows the matching animal object and hides
 * the rest, calls the rating counter for some animals, and turns the mask on only for the three
 * snake entries. It also keeps one offset per animal, read from PlayerPrefs at start and changed
 * in memory through AnimalOffset. A tap on the centered animal takes a photo or starts or stops
 * video, depending on the photo/video carousel's selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnapScrollMainMenu : SnapScroll
{
	/// <summary>
	/// The order must match the scroll items and the animals array, because these values serve as
	/// indexes into both.
	/// </summary>
	public enum AnimalsNames
	{
		Spider,
		Pigeon,
		Owl,
		Eagle,
		Anaconda,
		Boa,
		Python,
		Crow,

        Phoenix
	}

	private Main main;

	public GameObject[] animals;
	private Animal[] animalsLogic;

	private Vector3[] animalsOffsets;
	private int currentSnapOffsetIndex = 0;

	public Vector3 AnimalOffset
	{
		get
		{
			return animalsOffsets[currentSnapOffsetIndex];
		}
		set
		{
			animalsOffsets[currentSnapOffsetIndex] = value;
		}
	}

	public void Initialize(Main main)
	{
		this.main = main;
		InitializeAnimalsLogic();
		InitializeAnimalsOffsets();
		// main is set before base Initialize, which already calls OnSelectedScrollItem and so
		// needs main.
		Initialize();
	}
	private void InitializeAnimalsLogic()
    {
		animalsLogic = new Animal[animals.Length];

		for (int a = 0; a < animalsLogic.Length; a++)
        {
			if (animals[a].GetComponent<Animal>() != null)
            {
				animalsLogic[a] = animals[a].GetComponent<Animal>();
			}
			else
            {
				animalsLogic[a] = animals[a].GetComponentInChildren<Animal>();
			}
		}
	}

	private void InitializeAnimalsOffsets()
	{
		animalsOffsets = new Vector3[animals.Length];

		// Steps currentSnapOffsetIndex through every index so PrefAnimalOffset reads keys ending
		// _0, _1 and so on, then restores it; missing keys read 0, and each Vector2 becomes a
		// Vector3 with z set to 0.
		int prevIndex = currentSnapOffsetIndex;
		for (int a = 0; a < animalsOffsets.Length; a++)
		{
			currentSnapOffsetIndex = a;
			animalsOffsets[a] = PrefAnimalOffset;
		}
		currentSnapOffsetIndex = prevIndex;
	}

	public Vector2 PrefAnimalOffset
	{
		get
		{
			float x = PlayerPrefs.GetFloat(MainPrefs.PREF_ANIMAL_OFFSET_X + currentSnapOffsetIndex);
			float y = PlayerPrefs.GetFloat(MainPrefs.PREF_ANIMAL_OFFSET_Y + currentSnapOffsetIndex);
			return new Vector2(x, y);
		}
		set
		{
			PlayerPrefs.SetFloat(MainPrefs.PREF_ANIMAL_OFFSET_X + currentSnapOffsetIndex, value.x);
			PlayerPrefs.SetFloat(MainPrefs.PREF_ANIMAL_OFFSET_Y + currentSnapOffsetIndex, value.y);
		}
	}

	public Animal GetCurrentAnimal()
	{
		return animalsLogic[CurrentSnapSelectedIndex];
	}

	public override int SetCurrentSnapSelectedIndex()
	{
		// Starts at Anaconda, index 4.
		return (int) AnimalsNames.Anaconda;
	}

	public override void OnSelectedScrollItem()
    {
		// From here on, the offsets follow the selected item.
		currentSnapOffsetIndex = CurrentSnapSelectedIndex;

		// Matching is by the item's name, not its index; Spider and Phoenix skip the rating count,
		// and a name that matches no entry switches nothing but still updates the mask below.
		if (CurrentSnapSelectedItemName.Equals(AnimalsNames.Spider.ToString()))
		{
			SwitchAnimals((int) AnimalsNames.Spider);
		}
		else 
		if (CurrentSnapSelectedItemName.Equals(AnimalsNames.Pigeon.ToString()))
		{
			SwitchAnimals((int) AnimalsNames.Pigeon);
			RatingCount();
		}
		else 
		if (CurrentSnapSelectedItemName.Equals(AnimalsNames.Owl.ToString()))
		{
			SwitchAnimals((int) AnimalsNames.Owl);
			RatingCount();
		}
		else 
		if (CurrentSnapSelectedItemName.Equals(AnimalsNames.Eagle.ToString()))
		{
			SwitchAnimals((int) AnimalsNames.Eagle);
			RatingCount();
		}
		else 
		if (CurrentSnapSelectedItemName.Equals(AnimalsNames.Anaconda.ToString()))
		{
			SwitchAnimals((int) AnimalsNames.Anaconda);
			RatingCount();
		}
		else 
		if (CurrentSnapSelectedItemName.Equals(AnimalsNames.Boa.ToString()))
		{
			SwitchAnimals((int) AnimalsNames.Boa);
			RatingCount();
		}
		else 
		if (CurrentSnapSelectedItemName.Equals(AnimalsNames.Python.ToString()))
		{
			SwitchAnimals((int) AnimalsNames.Python);
			RatingCount();
		}
		else 
		if (CurrentSnapSelectedItemName.Equals(AnimalsNames.Crow.ToString()))
		{
			SwitchAnimals((int) AnimalsNames.Crow);
			RatingCount();
		}
		else 
		if (CurrentSnapSelectedItemName.Equals(AnimalsNames.Phoenix.ToString()))
		{
			SwitchAnimals((int) AnimalsNames.Phoenix);
		}

		main.GetQuantumMain().SetMaskActivity(IsSnakeShowed);
	}

	public bool IsSnakeShowed => 
		(CurrentSnapSelectedIndex == ((int) AnimalsNames.Anaconda)) 
		|| (CurrentSnapSelectedIndex == ((int)AnimalsNames.Boa)) 
		|| (CurrentSnapSelectedIndex == ((int)AnimalsNames.Python));

	public override void OnClickOverCircleItem()
    {
		if (main.GetSnapScrollPhotoVideo().CurrentSnapSelectedItemName.Equals(SnapScrollPhotoVideo.Recording.Photo.ToString()))
		{
			 main.GetSnapScrollPhotoVideo().TakePhoto();
		}
		else 
		if (main.GetSnapScrollPhotoVideo().CurrentSnapSelectedItemName.Equals(SnapScrollPhotoVideo.Recording.Video.ToString()))
		{
			 main.GetSnapScrollPhotoVideo().RecordVideo();
		}
	}

	private void RatingCount()
    {
		// Not counted while recording or while a form is open.
		if (main.GetRecording().IsRecording) return;
		if (main.GetForms().IsFormShowed) return;
		main.GetRating().Counting();
	}

	private void SwitchAnimals(int index)
	{
		for (int a = 0; a < animals.Length; a++)
        {
			// Only the given index stays active; an index outside the array leaves every animal
			// hidden.
			animals[a].SetActive(a == index);
		}
	}
}
