/*
 * Registers a node canvas type under the "Calculation" key. Its traversal is a CanvasCalculator,
 * created when the canvas is created and recreated during validation if it is null.
 */
namespace NodeEditorFramework.Standard {
	[NodeCanvasType("Calculation")]
	public class CalculationCanvasType : NodeCanvas {

		public override string canvasName { get { return "Calculation Canvas"; } }

		protected override void OnCreate() {
			Traversal = new CanvasCalculator(this);
		}

		public void OnEnable() {
		}
		
		protected override void ValidateSelf() {
			if (Traversal == null)
				Traversal = new CanvasCalculator(this);
		}
	}
}
