/*
 * Declares the enum choices for layout settings: axis and stacking direction, child sizing,
 * compact and grid constraints, ellipse alignment and fill, horizontal and inner alignment, and
 * layout type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EasyLayoutNS
{
	public enum Axis
	{
		Horizontal, 
		Vertical, 
	}
	
	public enum ChildrenSize
	{
		DoNothing, 
		SetPreferred, 
		SetMaxFromPreferred, 
		FitContainer, 
		ShrinkOnOverflow, 
	}
	
	public enum CompactConstraints
	{
		Flexible, 
		MaxColumnCount, 
		MaxRowCount, 
	}
	
	public enum EllipseAlign
	{
		Outer, 
		Center, 
		Inner, 
	}
	
	public enum EllipseFill
	{
		Closed, 
		Arc, 
	}
	
	public enum GridConstraints
	{
		Flexible, 
		FixedColumnCount, 
		FixedRowCount, 
	}
	
	public enum HorizontalAligns
	{
		Left, 
		Center, 
		Right, 
	}
	
	public enum InnerAligns
	{
		Top, 
		Middle, 
		Bottom, 
	}
	
	/// <summary>
	/// Values run from 0 in declared order, so inserting a member renumbers every member after it.
	/// </summary>
	public enum LayoutTypes
	{
		Compact, 
		Grid, 
		Flex, 
		Staggered, 
		Ellipse, 
	}
	
	public enum Stackings
	{
		Horizontal, 
		Vertical, 
	}
}
