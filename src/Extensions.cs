/*
 * Extension helpers that find components by interface type or in direct children, search up and
 * down the transform hierarchy, remove an array element and swap list items in place. The
 * transform searches return null when nothing matches.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class Extensions
{
	public static T getInterfaceComponent<T> (this Transform transform) where T: class
	{
		// All components are tested with is, so T may be an interface type, and the first match in
		// component order wins.
		Component[] components = transform.GetComponents (typeof(Component));
		foreach (var component in components) {
						
						if (component is T) {
								return component as T;
						}
				}
		return null;
	}
	
	/// <summary>
	/// Only direct children are checked, in order, and grandchildren are skipped.
	/// </summary>
	public static T getComponentInChildrenNonRecursive<T> (this Transform transform) where T: Component
	{
		foreach (Transform child in transform) {
			T	retValue = child.GetComponent<T>();
			if (retValue != null) {
				return retValue;
			}
		}
		return null;
	}

	public static Transform findBaseParent (this Transform transform)
	{
				if (transform == null) {
						return null;
				}
		Transform	ret = transform;
		while (ret.parent != null) {
			ret = ret.parent;
		}
		return ret;
	}
	
	public static Transform containParent (this Transform transform, Transform parentTransform)
	{
				if (transform == null) {
						return null;
				}
				Transform currentTransform = transform;
				// The walk starts at this transform itself, so a transform counts as its own
				// parent.
				while (currentTransform != null) {
			if (currentTransform == parentTransform) {
				return currentTransform;
			}
			else {
				currentTransform = currentTransform.parent;
			}
		}
		return null;
	}
	
	public static Transform findChildRecursive (this Transform transform, string childName, bool ignoreCase = false, bool strictEqual = true)
	{
		if (transform == null) {
			return null;
		}
		if (strictEqual) {
			// GetComponentsInChildren includes this transform and, by default, only active
			// objects.
			return transform.GetComponentsInChildren<Transform>().FirstOrDefault(a => String.Compare(a.name, childName, ignoreCase) == 0);
		} else {
			// The non-strict mode matches a substring and always ignores case whatever ignoreCase
			// says, so "wall" matches "LeftWall".
			return transform.GetComponentsInChildren<Transform>().FirstOrDefault(a => a.name.IndexOf(childName, StringComparison.CurrentCultureIgnoreCase) >= 0);
		}
	}

	public static T[] RemoveAt<T>(this T[] source, int index)
	{
		// Builds a new array one shorter and leaves the source unchanged: removing index 1 from
		// [a,b,c] copies a, then c, giving [a,c]. The index must lie inside source.
		T[] dest = new T[source.Length - 1];
		if( index > 0 )
			System.Array.Copy(source, 0, dest, 0, index);
		
		if( index < source.Length - 1 )
			System.Array.Copy(source, index + 1, dest, index, source.Length - index - 1);
		
		return dest;
	}

	/// <summary>
	/// Swaps in place and returns the same list so calls can be chained.
	/// </summary>
	public static IList<T> Swap<T>(this IList<T> list, int indexA, int indexB) 
	{
		T tmp = list[indexA];
		list[indexA] = list[indexB];
		list[indexB] = tmp;
		return list;
	}
}
