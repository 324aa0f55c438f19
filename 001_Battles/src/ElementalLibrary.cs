using UnityEngine;

public class ElementalLibrary
{
	public static ElementalLibrary REF;

	// Bit i of an element flag value is the i-th element here, so 255 is every element.
	private BetterList<ElementalType> _elements = new BetterList<ElementalType>();

	public ElementalLibrary()
	{
		_elements.Add(new ElementalType("Normal", new Color(0.8f, 0.8f, 0.7f)));
		_elements.Add(new ElementalType("Fire", new Color(0.95f, 0.35f, 0.15f)));
		_elements.Add(new ElementalType("Water", new Color(0.2f, 0.5f, 0.95f)));
		_elements.Add(new ElementalType("Earth", new Color(0.6f, 0.45f, 0.25f)));
		_elements.Add(new ElementalType("Air", new Color(0.7f, 0.9f, 0.95f)));
		_elements.Add(new ElementalType("Ice", new Color(0.6f, 0.95f, 1f)));
		_elements.Add(new ElementalType("Electric", new Color(1f, 0.9f, 0.2f)));
		_elements.Add(new ElementalType("Arcane", new Color(0.65f, 0.3f, 0.85f)));
		REF = this;
	}

	public ElementalType getElement(string aName)
	{
		for (int i = 0; i < _elements.size; i++)
		{
			if (_elements[i].Name == aName)
				return _elements[i];
		}
		return null;
	}

	// The element's icon, an atlas sprite named after the element; kept on one object across scenes.
	public UISprite getSprite(ElementalType aElement)
	{
		GameObject icons = GameObject.Find("ElementIcons");
		if (icons == null)
		{
			icons = new GameObject("ElementIcons");
			Object.DontDestroyOnLoad(icons);
		}
		Transform icon = icons.transform.Find(aElement.Name);
		if (icon == null)
		{
			icon = new GameObject(aElement.Name).transform;
			icon.SetParent(icons.transform);
			icon.gameObject.AddComponent<UISprite>().spriteName = aElement.Name;
		}
		return icon.GetComponent<UISprite>();
	}

	// Colours a button in the element's colour.
	public void recolourButtonForElement(UIButton aButton, ElementalType aElement)
	{
		aButton.defaultColor = aElement.color;
	}

	public BetterList<ElementalType> getElementsFromFlags(int aFlags)
	{
		BetterList<ElementalType> rList = new BetterList<ElementalType>();
		for (int i = 0; i < _elements.size; i++)
		{
			if ((aFlags & (1 << i)) != 0)
				rList.Add(_elements[i]);
		}
		return rList;
	}
}
