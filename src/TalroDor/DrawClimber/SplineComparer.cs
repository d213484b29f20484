/*
 * Scores how closely a drawn spline matches a reference spline by rasterising both into 12 by 12
 * boolean grids and measuring coverage. Compare samples 35 points from each spline, finds their
 * bounds, and hands copies of the point lists to two scorers: one maps both onto a fixed
 * world-space box, the other centers and stretches each shape into its own unit square. Each
 * scorer clamps points into its grid, fills cells through ArrayToMatrix and fillSquare, and gets a
 * ratio from CompareMatrix. The higher ratio decides pass or fail, raised as an event with the
 * reference spline, and an optional debug menu shows each grid and percentage.
 */
using System.Collections.Generic;
using UnityEngine;
using TalroDor.Internal.Spline;
using TalroDor.Internal.SOEvent;
using UnityEngine.UI;
using TalroDor.Internal.SO;
using TMPro;

namespace TalroDor.DrawClimber
{
    public class SplineComparer : MonoBehaviour
    {
        public Spline ReferenceSpline;
        public Spline ComparedSpline;
        public SplineComparerDebugMenu DebugMenu;
        public AAGameEventSplineBool OnComparisonDone;

        /// <summary>
        /// Side length of the square comparison grid; every matrix built here is precision by
        /// precision, which MatrixToTexture relies on.
        /// </summary>
        int GlobalMatrixPrecision = 12;
        /// <summary>
        /// Number of points sampled from each spline before rasterising.
        /// </summary>
        int GlobalSplineSample = 35;

        // FIXE GRID
        float _fixeGridMinX = -4;
        /// <summary>
        /// Together with the min fields these give a world box 8 wide (-4 to 4) and 5 tall (-7 to
        /// -2), used by FixeComparison whatever the splines' own bounds are.
        /// </summary>
        float _fixeGridMaxX = 4;
        float _fixeGridMinY = -7;
        float _fixeGridMaxY = -2;
        /// <summary>
        /// Returns overlapping filled cells divided by filled reference cells, so extra cells in
        /// the compared grid do not lower the score; 20 reference cells with 15 shared give 0.75.
        /// Both matrices must have the same shape, since the compared rows are indexed with the
        /// reference lengths.
        /// </summary>
        float CompareMatrix(bool[][] refMatrix, bool[][] comparedMatrix)
        {
            int nbPixelOnReference = 0;
            int nbPixelOnCompared = 0;
            int nbPixelOverlaping = 0;

            for (int i = 0; i < refMatrix.Length; i++)
            {
                bool[] currentRefArray = refMatrix[i];
                bool[] currentComparedArray = comparedMatrix[i];
                for (int j = 0; j < currentRefArray.Length; j++)
                {
                    if (currentRefArray[j] == true) nbPixelOnReference++;
                    if (currentComparedArray[j] == true) nbPixelOnCompared++;
                    if (currentRefArray[j] == true && currentComparedArray[j] == true) nbPixelOverlaping++;
                }
            }
            return (nbPixelOverlaping / (float)nbPixelOnReference);
        }

        /// <summary>
        /// Draws filled cells black and empty ones white after resizing the texture to the matrix
        /// size. The index i + j * sizeY equals x + y * width only because the matrices here are
        /// square, which puts column i and row j where SetPixels expects them.
        /// </summary>
        void MatrixToTexture(bool[][] matrix, Texture2D tex)
        {
            //Get the size of the matrix
            int sizeX = matrix.Length;
            int sizeY = matrix[0].Length;
            //Temp matrix to set pixels
            Color[] pixels = new Color[sizeX * sizeY];
            //Load pixels into the array
            for (int i = 0; i < sizeX; i++)
            {
                for (int j = 0; j < sizeY; j++)
                {
                    pixels[i + j * sizeY] = (matrix[i][j] == true ? Color.black : Color.white);
                }
            }
            //Resize and set pixel to the given texture
            tex.Resize(sizeX, sizeY);
            tex.SetPixels(pixels);
            tex.Apply();
        }

        /// <summary>
        /// Marks the cell under the point plus its right, upper and upper-right neighbours, a 2 by
        /// 2 block, so neighbouring samples join into a thicker line. Neighbours past the right or
        /// top edge are skipped, but the lower-left cell is written unchecked, so posX and posY
        /// must already lie within 0..length-1. For example (3.6, 11.0) in a 12 grid marks columns
        /// 3 and 4 of row 11 only.
        /// </summary>
        void fillSquare(bool[][] matrix, float posX, float posY)
        {
            int currPosX = Mathf.FloorToInt(posX);
            int currPosY = Mathf.FloorToInt(posY);
            int rightPosX = currPosX + 1;
            int upperPosY = currPosY + 1;
            if (rightPosX < matrix.Length)
            {
                if (upperPosY < matrix[0].Length) matrix[rightPosX][upperPosY] = true;
                matrix[rightPosX][currPosY] = true;
            }
            if (upperPosY < matrix[0].Length) matrix[currPosX][upperPosY] = true;
            matrix[currPosX][currPosY] = true;
        }

        bool[][] ArrayToMatrix(List<Vector2> spline, float maxX, float maxY, int precision)
        {
            bool[][] matrix = new bool[precision][];
            for (int x = 0; x < precision; x++)
            {
                //Create a new array for each needed colums
                matrix[x] = new bool[precision];
            }
            //Check each points of the spline to see if they're in our matrix and fill the grid
            foreach (Vector2 point in spline)
            {
                // Scales 0..maxX onto 0..precision-1; with maxX 8 and precision 12, x = 4 gives
                // 5.5, which fillSquare floors to column 5 and widens to column 6.
                float posX = (point.x / maxX) * (precision - 1);
                float posY = (point.y / maxY) * (precision - 1);
                fillSquare(matrix, posX, posY);
            }
            return matrix;
        }

        /// <summary>
        /// Shifts both lists by the shared minimum corner and rasterises them over the shared
        /// bounding box, so position and size both count toward the score. The lists are changed in
        /// place.
        /// </summary>
        float DefaultComparison(List<Vector2> positions1, List<Vector2> positions2, float minX, float minY, float maxX, float maxY)
        {
            Vector2 minPoint = new Vector2(minX, minY);

            //Offset the points to 0
            for (int i = 0; i < positions1.Count; i++)
            {
                positions1[i] -= minPoint;
            }

            for (int i = 0; i < positions2.Count; i++)
            {
                positions2[i] -= minPoint;
            }

            // Turns the maximum into a width and height measured from the new origin.
            maxX -= minX;
            maxY -= minY;

            //Clamp the output -> one compared with the overall grid for ref and the other for the comparison
            SplinesAnalysisUtility.ClampArray(positions1, Vector2.zero, new Vector2(maxX, maxY));

            SplinesAnalysisUtility.ClampArray(positions2, Vector2.zero, new Vector2(maxX, maxY));

            //Convert array into grid
            bool[][] refMatrix = ArrayToMatrix(positions1, maxX, maxY, GlobalMatrixPrecision);

            bool[][] comparedMatrix = ArrayToMatrix(positions2, maxX, maxY, GlobalMatrixPrecision);

            float result = CompareMatrix(refMatrix, comparedMatrix);
            // With a debug menu attached, the scorer writes its two grids into the menu's sprite
            // textures and shows the rounded percentage, so 0.734 reads 73%.
            if (DebugMenu != null)
            {
                MatrixToTexture(refMatrix, DebugMenu.DefaultTex1.sprite.texture);
                MatrixToTexture(comparedMatrix, DebugMenu.DefaultTex2.sprite.texture);
                DebugMenu.DefaultText.text = Mathf.RoundToInt(result * 100) + "%";
                Debug.LogError("Default Comparison = " + result);
            }
            return result;
        }

        /// <summary>
        /// Scores against the fixed world box from the _fixeGrid fields, not the min and max
        /// arguments, so a drawing with the right shape but placed elsewhere in that box scores
        /// low. The lists are changed in place.
        /// </summary>
        float FixeComparison(List<Vector2> positions1, List<Vector2> positions2, float minX, float minY, float maxX, float maxY)
        {
            //Offset the points to 0
            Vector2 minPoint = new Vector2(_fixeGridMinX, _fixeGridMinY);

            //Offset the points to 0
            for (int i = 0; i < positions1.Count; i++)
            {
                // The Vector2 to Vector3 conversion adds a zero z that is dropped again on
                // assignment; points left of or below the box are pushed to zero here, and
                // ClampArray is then given the upper range.
                Vector3 newPos = positions1[i] - minPoint;
                if (newPos.x < 0) newPos.x = 0;
                if (newPos.y < 0) newPos.y = 0;
                positions1[i] = newPos;
            }

            for (int i = 0; i < positions2.Count; i++)
            {
                Vector3 newPos = positions2[i] - minPoint;
                if (newPos.x < 0) newPos.x = 0;
                if (newPos.y < 0) newPos.y = 0;
                positions2[i] = newPos;
            }

            // useX is 8 and useY is 5; a point at (0, -4.5) becomes (4, 2.5) and then grid
            // position (5.5, 5.5) in ArrayToMatrix.
            float useX = _fixeGridMaxX - _fixeGridMinX; // we need to use magic numbers 
            float useY = _fixeGridMaxY - _fixeGridMinY;  // we need to use magic numbers

            //Clamp the output -> one compared with the overall grid for ref and the other for the comparison
            SplinesAnalysisUtility.ClampArray(positions1, Vector2.zero, new Vector2(useX, useY));

            SplinesAnalysisUtility.ClampArray(positions2, Vector2.zero, new Vector2(useX, useY));

            //Convert array into grid
            bool[][] refMatrix = ArrayToMatrix(positions1, useX, useY, GlobalMatrixPrecision);

            bool[][] comparedMatrix = ArrayToMatrix(positions2, useX, useY, GlobalMatrixPrecision);

            float result = CompareMatrix(refMatrix, comparedMatrix);
            if (DebugMenu != null)
            {
                MatrixToTexture(refMatrix, DebugMenu.FixeTex1.sprite.texture); 
                MatrixToTexture(comparedMatrix, DebugMenu.FixeTex2.sprite.texture);
                DebugMenu.FixeText.text = Mathf.RoundToInt(result * 100) + "%";
                Debug.LogError("Fixed Comparison = " + result);
            }
            return result;
        }

        /// <summary>
        /// Moves each spline so its own bounding-box center sits at the middle of a shared grid
        /// whose half-size is the larger half-extent of the two, so position is ignored but size
        /// still counts. For example x ranges 0..4 and 10..16 have centers 2 and 13 and half-widths
        /// 2 and 3; the grid is 6 wide and the points land on 1..5 and 0..6.
        /// </summary>
        float CenteredComparison(List<Vector2> positions1, List<Vector2> positions2, float minX1, float minY1, float maxX1, float maxY1, float minX2, float minY2, float maxX2, float maxY2)
        {
            //Offset the points to 0
            Vector2 centerRef1 = new Vector3((maxX1 + minX1) / 2, (maxY1 + minY1) / 2);
            Vector2 centerRef2 = new Vector3((maxX2 + minX2) / 2, (maxY2 + minY2) / 2);


            //SetNewLimit
            minX1 -= centerRef1.x;
            maxX1 -= centerRef1.x;
            minY1 -= centerRef1.y;
            maxY1 -= centerRef1.y;
            minX2 -= centerRef2.x;
            maxX2 -= centerRef2.x;
            minY2 -= centerRef2.y;
            maxY2 -= centerRef2.y;

            //Find the biggest values, so we can fix a new grid
            Vector2 newGridPos = new Vector2(Mathf.Max(maxX1, maxX2), Mathf.Max(maxY1, maxY2));

            //Offset the points to 0
            for (int i = 0; i < positions1.Count; i++)
            {
                positions1[i] -= centerRef1;
                positions1[i] += newGridPos;
            }

            for (int i = 0; i < positions2.Count; i++)
            {
                positions2[i] -= centerRef2;
                positions2[i] += newGridPos;
            }

            //Clamp the output -> one compared with the overall grid for ref and the other for the comparison
            SplinesAnalysisUtility.ClampArray(positions1, Vector2.zero, new Vector2(newGridPos.x * 2, newGridPos.y * 2));

            SplinesAnalysisUtility.ClampArray(positions2, Vector2.zero, new Vector2(newGridPos.x * 2, newGridPos.y * 2));

            //Convert array into grid
            bool[][] refMatrix = ArrayToMatrix(positions1, newGridPos.x * 2, newGridPos.y * 2, GlobalMatrixPrecision);
            bool[][] comparedMatrix = ArrayToMatrix(positions2, newGridPos.x * 2, newGridPos.y * 2, GlobalMatrixPrecision);

            float result = CompareMatrix(refMatrix, comparedMatrix);
            if (DebugMenu != null)
            {
                MatrixToTexture(refMatrix, DebugMenu.CenteredTex1.sprite.texture);
                MatrixToTexture(comparedMatrix, DebugMenu.CenteredTex2.sprite.texture);
                DebugMenu.CenteredText.text = Mathf.RoundToInt(result * 100) + "%";
                Debug.LogError("Centered Comparison = " + result);
            }
            return result;
        }

        /// <summary>
        /// Maps each spline's own bounding box onto the unit square so only the shape is compared.
        /// Width and height are scaled separately, so aspect ratio is not kept: a box drawn tall
        /// and one drawn wide both fill the square.
        /// </summary>
        float CenteredScaledComparison(List<Vector2> positions1, List<Vector2> positions2, float minX1, float minY1, float maxX1, float maxY1, float minX2, float minY2, float maxX2, float maxY2)
        {
            //Offset the points to 0
            Vector2 centerRef1 = new Vector3((maxX1 + minX1) / 2, (maxY1 + minY1) / 2);
            Vector2 centerRef2 = new Vector3((maxX2 + minX2) / 2, (maxY2 + minY2) / 2);


            //SetNewLimit
            minX1 -= centerRef1.x;
            // After these subtractions maxX1 and maxY1 hold half the width and height of the first
            // box, which the division below doubles.
            maxX1 -= centerRef1.x;
            minY1 -= centerRef1.y;
            maxY1 -= centerRef1.y;
            minX2 -= centerRef2.x;
            maxX2 -= centerRef2.x;
            minY2 -= centerRef2.y;
            maxY2 -= centerRef2.y;

            //Offset the points to 0
            for (int i = 0; i < positions1.Count; i++)
            {
                // For an x range 2..6 the center is 4 and the half-width 2, so x = 6 maps to 2 / 4
                // + 0.5 = 1 and x = 2 maps to 0.
                Vector2 translated = positions1[i] - centerRef1;
                // Divides by the full width (2 * half-extent) and adds 0.5, mapping -half..+half
                // to 0..1. A zero width, such as a vertical line, is kept at a tiny minimum.
                translated.x = (translated.x / Mathf.Max(2 * maxX1, 1e-07f)) + 0.5f;
                translated.y = (translated.y / Mathf.Max(2 * maxY1, 1e-07f)) + 0.5f;
                positions1[i] = translated;
            }

            for (int i = 0; i < positions2.Count; i++)
            {
                Vector2 translated = positions2[i] - centerRef2;
                translated.x = (translated.x / Mathf.Max(2 * maxX2, 1e-07f)) + 0.5f;
                translated.y = (translated.y / Mathf.Max(2 * maxY2, 1e-07f)) + 0.5f;
                positions2[i] = translated;
            }

            //Clamp the output -> one compared with the overall grid for ref and the other for the comparison
            SplinesAnalysisUtility.ClampArray(positions1, Vector2.zero, Vector2.one);

            SplinesAnalysisUtility.ClampArray(positions2, Vector2.zero, Vector2.one);

            //Convert array into grid
            bool[][] refMatrix = ArrayToMatrix(positions1, 1f, 1f, GlobalMatrixPrecision);
            bool[][] comparedMatrix = ArrayToMatrix(positions2, 1f, 1f, GlobalMatrixPrecision);

            float result = CompareMatrix(refMatrix, comparedMatrix);

            if (DebugMenu != null)
            {
                MatrixToTexture(refMatrix, DebugMenu.ScaledCenteredTex1.sprite.texture);
                MatrixToTexture(comparedMatrix, DebugMenu.ScaledCenteredTex2.sprite.texture);
                DebugMenu.ScaledText.text = Mathf.RoundToInt(result * 100) + "%";
                Debug.LogError("Scaled Comparison = " + result);
            }
            return result;
        }

        /// <summary>
        /// Returns the better of the two scores and raises OnComparisonDone with the reference
        /// spline and whether that score meets the pass mark.
        /// </summary>
        public float Compare()
        {
            List<Vector2> samplePositions1 = SplinesAnalysisUtility.Get2DSampleFromSpline(ReferenceSpline, GlobalSplineSample);
            List<Vector2> samplePositions2 = SplinesAnalysisUtility.Get2DSampleFromSpline(ComparedSpline, GlobalSplineSample);

            // Per-spline bounds feed the centered scorer; the combined bounds below go to
            // FixeComparison, which uses its own box instead.
            float minX1, maxX1, minY1, maxY1;
            SplinesAnalysisUtility.GetExtremsFromArray(samplePositions1, out minX1, out maxX1, out minY1, out maxY1);
            float minX2, maxX2, minY2, maxY2;
            SplinesAnalysisUtility.GetExtremsFromArray(samplePositions2, out minX2, out maxX2, out minY2, out maxY2);

            //Find the biggest values, so we can fix a new grid
            float gridMinX = Mathf.Min(minX1, minX2);
            float gridMinY = Mathf.Min(minY1, minY2);
            float gridMaxX = Mathf.Max(maxX1, maxX2);
            float gridMaxY = Mathf.Max(maxY1, maxY2);

            float maximum = 0;

            // NEW sandbox version for a grid fixed on screen
            float fixeValue = FixeComparison(new List<Vector2>(samplePositions1), new List<Vector2>(samplePositions2), gridMinX, gridMinY, gridMaxX, gridMaxY);

            float scaledCenteredValue = CenteredScaledComparison(new List<Vector2>(samplePositions1), new List<Vector2>(samplePositions2), minX1, minY1, maxX1, maxY1, minX2, minY2, maxX2, maxY2);

            maximum = Mathf.Max(fixeValue, scaledCenteredValue);

            // The pass mark is 0.75 when the DRAWING_OBSTACLE test flag is set and 0.7 otherwise,
            // so a best score of 0.72 passes only in the second case.
            if (ABTestHandler.instance.DRAWING_OBSTACLE)
                OnComparisonDone.Raise(ReferenceSpline, maximum >= 0.75f);
            else
                OnComparisonDone.Raise(ReferenceSpline, maximum >= 0.7f);

            return maximum;
        }
    }
}
