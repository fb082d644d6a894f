/*
 * Samples a texture into a grid of blocks and gives each block a palette index through
 * PictureParser. It then builds rows of cells with a number on every coloured, unpainted cell,
 * plus the palette sprites and the camera limits. ImportEnumerator or ImportFromSave must run as a
 * coroutine first, because they set the rows, matrix and parser that painting reads; Hold keeps
 * taps out while they run. After that, a tap on a row paints one cell in the selected palette
 * colour and removes its number.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace CustomSequin
{
	/// <summary>
	/// Turns a picture into rows of cells to paint by number, and paints the cell a tap lands on.
	/// </summary>
	public class PictureImporter : MonoBehaviour
	{
		public delegate void HoldAction(bool hold);
		public static event HoldAction OnHold;
		public delegate void LoadPartAction(float part);
		public static event LoadPartAction OnLoadPart;
		public delegate void ImporterAction();
		public static event ImporterAction OnPaintingEnd;
		public static event ImporterAction OnReset;
		public static event ImporterAction OnColorDone;

		/// <summary>
		/// Colours whose lowest channel lies within this of 1 count as white and get no palette
		/// entry.
		/// </summary>
		public float whiteRange;
		public bool sequin;
		public int _blockCountX;
		public int _blockCountY;
		/// <summary>Pixels of one cell in the row textures (100 to a world unit); sequin rows are twice as tall and overlap by half.</summary>
		public int blockSize = 32;

		public GameObject rowPrefab;
		public GameObject numberPrefab;
		public GameObject paletteSpritePrefab;
		public Texture2D cellMask;
		public Transform sortingObject;
		public GameObject grid;
		public GameObject numbers;
		public Transform paletteContainer;
		public PaletteController paletteController;
		public CameraController cameraController;

		PictureParser _parser;
		/// <summary>
		/// One array per row, each holding Cells() blocks with their palette index and painted
		/// flag.
		/// </summary>
		BlockInfo[][] _matrix;
		GameObject[] _rows;
		/// <summary>
		/// Number labels by row and cell; an entry is null where the block is white or already
		/// painted.
		/// </summary>
		GameObject[][] _numbers;
		bool _hold;
		bool _panned;

		void OnEnable()
		{
			SpriteCell.OnColorFinished += ColorFinished;
			CameraController.OnSizeEdgePassed += ShowNumbers;
		}

		void OnDisable()
		{
			SpriteCell.OnColorFinished -= ColorFinished;
			CameraController.OnSizeEdgePassed -= ShowNumbers;
		}

		/// <summary>A tap is one finger down and up with no move between; a second finger makes it a pinch.</summary>
		void Update()
		{
			// With no touch the flag clears; two or more touches set it, so lifting the last
			// finger of a pinch is not taken as a tap.
			if (Input.touchCount != 1) {
				_panned = Input.touchCount > 1;
				return;
			}
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved) {
				_panned = true;
			} else if (touch.phase == TouchPhase.Ended) {
				if (!_panned) {
					Paint(touch.position);
				}
				_panned = false;
			}
		}

		void Paint(Vector2 position)
		{
			RaycastHit hit;
			// Nothing is painted while held, when no colour is selected, or when the ray meets no
			// collider.
			if (_hold || paletteController.GetCurrentColor() == null || !Physics.Raycast(cameraController.mainCamera.ScreenPointToRay(position), out hit)) {
				return;
			}
			int y = System.Array.IndexOf(_rows, hit.collider.gameObject);
			if (y >= 0) {
				int index = paletteController.GetCurrentColorIndex();
				// Tap gives the painted cell's index in its row; a negative result leaves the
				// numbers alone.
				int x = _rows[y].GetComponent<SpriteCell>().Tap(hit.point, blockSize, cellMask, _parser.GetColorByPaletteIndex(index), index, ref _matrix[y]);
				if (x >= 0) {
					Destroy(_numbers[y][x]);
				}
			}
		}

		int Cells()
		{
			// Odd sequin rows are shifted by half a block, so a row holds one block less.
			return sequin ? _blockCountX - 1 : _blockCountX;
		}

		/// <summary>
		/// Splits the picture into about blockCount square blocks, each taking the colour at its centre.
		/// </summary>
		public IEnumerator ImportEnumerator(Texture2D source, int blockCount)
		{
			Hold(true);
			// Example: a 640 by 480 picture with blockCount 300 gives a side of 32, so 20 by 15
			// blocks. With sequin on, each row samples 19 cells, 285 in all.
			float side = Mathf.Sqrt(source.width * source.height / (float)blockCount);
			_blockCountX = Mathf.Max(2, Mathf.RoundToInt(source.width / side));
			_blockCountY = Mathf.Max(1, Mathf.RoundToInt(source.height / side));
			float stepX = source.width / (float)_blockCountX, stepY = source.height / (float)_blockCountY;
			int cells = Cells();
			Color[] colors = new Color[cells * _blockCountY];
			for (int i = 0; i < colors.Length; i++) {
				int x = i % cells, y = i / cells;
				// Samples are taken at block centres, half a block further right on odd sequin
				// rows. Rows count down from the top, so row 0 of the example samples at 480 - 16
				// = 464.
				float shift = sequin && y % 2 == 1 ? 1 : 0.5f;
				colors[i] = source.GetPixel((int)((x + shift) * stepX), (int)(source.height - (y + 0.5f) * stepY));
			}
			_parser = new PictureParser(colors, whiteRange);
			GameManager gm = GameManager.instance;
			// ColorsLeft counts the blocks of each palette entry and CellsToDraw counts all
			// non-white blocks; every block starts unpainted.
			gm.ColorsLeft = new int[_parser.palette.Count];
			gm.CellsToDraw = 0;
			foreach (int id in _parser.ids.Where(id => id >= 0)) {
				gm.ColorsLeft[id]++;
				gm.CellsToDraw++;
			}
			SetMatrix(_parser.ids.Select(id => new BlockInfo(false, id)).ToArray());
			yield return Build(false);
		}

		/// <summary>The saved picture again; the save's counts are already in GameManager.</summary>
		public IEnumerator ImportFromSave(string matrix, string palette, int x, int y, bool sequin)
		{
			Hold(true);
			_blockCountX = x;
			_blockCountY = y;
			this.sequin = sequin;
			// Each saved palette entry differs by more than Near from the entries before it, so
			// parsing again keeps the same indices, and a whiteRange of -1 drops none as white.
			_parser = new PictureParser(JSONHelper.FromJson<Color>(palette), -1);
			SetMatrix(JSONHelper.FromJson<BlockInfo>(matrix));
			yield return Build(true);
		}

		void SetMatrix(BlockInfo[] blocks)
		{
			int cells = Cells();
			_matrix = new BlockInfo[_blockCountY][];
			for (int y = 0; y < _blockCountY; y++) {
				// The flat array is cut into rows of Cells() blocks, in the row-by-row order that
				// GetInfoMatrixInJSON writes.
				_matrix[y] = blocks.Skip(y * cells).Take(cells).ToArray();
			}
		}

		IEnumerator Build(bool loaded)
		{
			_rows = new GameObject[_blockCountY];
			for (int y = 0; y < _blockCountY; y++) {
				_rows[y] = Instantiate(rowPrefab);
				_rows[y].name = "Row" + y;
			}
			Cutter cutter = new Cutter();
			yield return cutter.CutIEnumerator(_rows, false, sortingObject, sequin, grid, blockSize, sequin ? blockSize * 2 : blockSize, _blockCountX, _blockCountY);

			_numbers = new GameObject[_blockCountY][];
			for (int y = 0; y < _blockCountY; y++) {
				SpriteCell row = _rows[y].GetComponent<SpriteCell>();
				if (loaded) {
					// A loaded row repaints its painted cells from the matrix before any numbers
					// are placed.
					row.PaintLoadedSprite(_parser, blockSize, cellMask, ref _matrix[y], true);
				}
				Vector3[] places = row.GetCellsPositions(blockSize);
				_numbers[y] = new GameObject[places.Length];
				for (int x = 0; x < places.Length; x++) {
					BlockInfo block = _matrix[y][x];
					if (block.colorID >= 0 && !block.isPainted) {
						_numbers[y][x] = Instantiate(numberPrefab, places[x], Quaternion.identity, numbers.transform);
						_numbers[y][x].GetComponent<TextMesh>().text = (block.colorID + 1).ToString();
					}
				}
			}

			for (int i = 0; i < _parser.palette.Count; i++) {
				PaletteSprite sprite = Instantiate(paletteSpritePrefab, paletteContainer).GetComponent<PaletteSprite>();
				sprite.name = "Color" + (i + 1);
				sprite.Color = sprite.GetComponent<UIWidget>().color = _parser.palette[i];
				sprite.index = i;
				sprite.label.GetComponent<UILabel>().text = (i + 1).ToString();
				// An entry with no blocks left shows as done in place of its number.
				bool done = GameManager.instance.ColorsLeft[i] == 0;
				sprite.done.SetActive(done);
				sprite.label.SetActive(!done);
			}
			paletteContainer.GetComponent<UIGrid>().Reposition();

			// The view may zoom from ten blocks across to the whole picture and pan over it.
			float width = cutter.GetSpriteWidthInCoordinates(), step = cutter.GetSpriteHeightInCoordinates();
			float top = sortingObject.position.y;
			// Zoom ranges from ten blocks across to the larger of the picture's width and the
			// height of all rows. Pan spans the width, and from the top down by one row fewer than
			// the row count.
			cameraController.SetMinOrthoSize(cutter.GetBlockWidthInCoordinates() * 10);
			cameraController.SetMaxOrthoSize(Mathf.Max(width, step * _blockCountY));
			cameraController.SetEdges(-width / 2, width / 2, top, top - step * (_blockCountY - 1));

			if (OnLoadPart != null) {
				OnLoadPart(0.39f);
			}
			// Taps are allowed again before the OnPaintingEnd listeners run.
			Hold(false);
			if (OnPaintingEnd != null) {
				OnPaintingEnd();
			}
		}

		void Hold(bool hold)
		{
			_hold = hold;
			if (OnHold != null) {
				OnHold(hold);
			}
		}

		void ColorFinished(int id)
		{
			if (OnColorDone != null) {
				OnColorDone();
			}
		}

		void ShowNumbers(bool show)
		{
			numbers.SetActive(show);
		}

		public string GetInfoMatrixInJSON()
		{
			return JSONHelper.ToJson(_matrix.SelectMany(row => row).ToArray());
		}

		public string GetPaletteInJSON()
		{
			return JSONHelper.ToJson(_parser.palette.ToArray());
		}

		/// <summary>Removes the rows, numbers and palette (destroyed at the end of the frame).</summary>
		public void ResetImporter()
		{
			foreach (Transform child in sortingObject) {
				Destroy(child.gameObject);
			}
			foreach (Transform child in numbers.transform) {
				Destroy(child.gameObject);
			}
			foreach (Transform child in paletteContainer) {
				Destroy(child.gameObject);
			}
			if (OnReset != null) {
				OnReset();
			}
		}
	}
}
