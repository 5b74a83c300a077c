/*
 * Traverses a graph canvas by calling Calculate on the canvas's root node alone. TraverseAll
 * itself visits no other node and does not check that a root exists.
 */
using UnityEngine;

namespace NodeEditorFramework.Standard 
{
    public class GraphTraversal : NodeCanvasTraversal
    {
        private GraphCanvasType Canvas;

        public GraphTraversal(GraphCanvasType canvas) :
            base(canvas)
        {
            this.Canvas = canvas;
        }
        public override void TraverseAll()
        {
            var root = Canvas.rootNode;
            
            root.Calculate();
        }
    }

}
