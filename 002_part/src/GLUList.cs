/*
 * Wraps List<T> so that changes made through this type raise events. Add and AddObject fire OnAdd
 * then OnChange, Remove and RemoveAt fire OnRemove then OnChange, and AddRange and the indexer
 * setter fire only OnChange. These members hide the base ones rather than override them, so calls
 * made through a List<T> reference skip the events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GLUList<T> : List<T>, IGLUList
{
    public new T this[int index]
    {
        get
        {
            return base[index];
        }
        set
        {
            T val = base[index];

            base[index] = value;

            // Change is tested with object.Equals, so assigning an equal value, or null over null,
            // raises nothing.
            if (!object.Equals(val, value))
                if(OnChange != null)
                    OnChange(this);
        }
    }
	
    public new void Add(T element)
    {
        base.Add(element);

        if (OnAdd != null)
        {
            OnAdd(this, element);
        }

        if (OnChange != null)
        {
            OnChange(this);
        }
    }

	public void AddObject(object element)
	{
		// The cast throws for a value not of type T before any event fires; OnAdd receives the
		// object as passed.
		base.Add((T)element);

		if (OnAdd != null)
		{
			OnAdd(this, element);
		}

		if (OnChange != null)
		{
			OnChange(this);
		}
	}

	public new void Remove(T element)
	{
		// Both events fire even when the element was not in the list.
		base.Remove(element);

		if (OnRemove != null)
		{
			OnRemove(this, element);
		}

		if(OnChange != null)
		{
			OnChange(this);
		}
	}

	public new void RemoveAt(int index)
	{
		// An out-of-range index is ignored silently instead of throwing.
		bool indexOk = index > -1 && index < base.Count;
		if (indexOk)
		{
			T removed = base[index];
			base.RemoveAt(index);

			if (OnRemove != null)
			{
				OnRemove(this, removed);
			}

			if (OnChange != null)
			{
				OnChange(this);
			}
		}
	}

    public new void AddRange(IEnumerable<T> elements)
    {
        base.AddRange(elements);

        if (OnChange != null)
        {
            OnChange(this);
        }
    }

    public event GLUCollectionEvent OnChange;
    public event GLUCollectionItemEvent OnAdd;
    public event GLUCollectionItemEvent OnRemove;
}
