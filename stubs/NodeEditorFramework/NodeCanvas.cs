// Stand-in for Node Editor Framework's canvas, traversal, node and connection-type bases: plain holders of state.
using System;
using UnityEngine;

namespace NodeEditorFramework
{
	[AttributeUsage(AttributeTargets.Class)]
	public class NodeCanvasTypeAttribute : Attribute
	{
		public string Name;
		public NodeCanvasTypeAttribute(string displayName) { Name = displayName; }
	}

	public abstract class NodeCanvas : ScriptableObject
	{
		public NodeCanvasTraversal Traversal;
		public virtual string canvasName { get { return "DEFAULT"; } }

		protected virtual void OnCreate() { }
		protected virtual void ValidateSelf() { }

		public static T CreateCanvas<T>() where T : NodeCanvas
		{
			var canvas = CreateInstance<T>();
			canvas.OnCreate();
			return canvas;
		}

		public void Validate() { ValidateSelf(); }
	}

	public abstract class NodeCanvasTraversal
	{
		public NodeCanvas nodeCanvas;
		protected NodeCanvasTraversal(NodeCanvas canvas) { nodeCanvas = canvas; }
		public abstract void TraverseAll();
	}

	public class Node : ScriptableObject
	{
		public virtual bool Calculate() { return true; }
	}

	public abstract class ValueConnectionType
	{
		public abstract string Identifier { get; }
		public abstract Color Color { get; }
		public abstract Type Type { get; }
	}
}

namespace NodeEditorFramework.Standard
{
	// The standard calculator: holds its canvas; calculation runs through the canvas's nodes, of which this stand-in keeps none.
	public class CanvasCalculator : NodeCanvasTraversal
	{
		public CanvasCalculator(NodeCanvas canvas) : base(canvas) { }
		public override void TraverseAll() { }
	}

	public class GraphCanvasType : NodeCanvas
	{
		public Node rootNode;
		public override string canvasName { get { return "Graph"; } }
	}
}
