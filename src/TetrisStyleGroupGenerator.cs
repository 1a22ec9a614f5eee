/*
 * Tracks which of six cells in a two-column, three-row group are filled, and places small shapes
 * into them in a fixed order of preference. TryFitShape clears the change list and lets one
 * shape-specific method claim the first option whose cells are all empty. It then reports success
 * by whether that list gained entries. Shapes are never moved or split, and a failed fit changes
 * no cell. IsFull tells when every cell is taken, ResetGroup empties the cells for reuse, and
 * CleanUp removes the cells altogether.
 */
using System.Collections.Generic;
using UnityEngine;


public class TetrisStyleGroupGenerator
{
    /// <summary>
    /// Values run in reading order, left then right within each row, top row first: 0 and 1 are
    /// upper, 2 and 3 middle, 4 and 5 lower.
    /// </summary>
    public enum eTetrisGroupPosition
    {
        UPPER_LEFT = 0,
        UPPER_RIGHT,
        MIDDLE_LEFT,
        MIDDLE_RIGHT,
        LOWER_LEFT,
        LOWER_RIGHT,
    }

    /// <summary>
    /// True marks a filled cell. The constructor and ResetGroup keep one entry for each of the six
    /// positions.
    /// </summary>
    Dictionary<eTetrisGroupPosition, bool> m_Positions;
    /// <summary>
    /// Holds only the cells filled by the latest TryFitShape call, always in ascending enum order.
    /// </summary>
    List<eTetrisGroupPosition> m_PositionsChangedSinceLastFit;

    /// <summary>
    /// Both properties hand out the live collections, so a caller that edits them changes what
    /// later fits see.
    /// </summary>
    public List<eTetrisGroupPosition> PositionsChangedSinceLastFit { get { return m_PositionsChangedSinceLastFit; } }
    public Dictionary<eTetrisGroupPosition, bool> Positions { get { return m_Positions; } }

    public TetrisStyleGroupGenerator()
    {
        m_Positions = new Dictionary<eTetrisGroupPosition, bool>();

        m_Positions.Add(eTetrisGroupPosition.UPPER_LEFT, false);
        m_Positions.Add(eTetrisGroupPosition.UPPER_RIGHT, false);
        m_Positions.Add(eTetrisGroupPosition.MIDDLE_LEFT, false);
        m_Positions.Add(eTetrisGroupPosition.MIDDLE_RIGHT, false);
        m_Positions.Add(eTetrisGroupPosition.LOWER_LEFT, false);
        m_Positions.Add(eTetrisGroupPosition.LOWER_RIGHT, false);

        m_PositionsChangedSinceLastFit = new List<eTetrisGroupPosition>();
    }

    public bool TryFitShape(GameEnums.eTetrisStyleShape shape)
    {
        // Clearing first means a failed fit leaves an empty list rather than the previous call's
        // cells.
        m_PositionsChangedSinceLastFit.Clear();

        // Shapes not handled by this switch make no placement and return false.
        switch (shape)
        {
            case GameEnums.eTetrisStyleShape.CUBE:
                TryFitCube();
                break;

            case GameEnums.eTetrisStyleShape.SINGLE:
                TryFitSingle();
                break;

            case GameEnums.eTetrisStyleShape.HORIZONTAL_DOUBLE:
                TryFitHorizontalDouble();
                break;

            case GameEnums.eTetrisStyleShape.VERTICAL_DOUBLE:
                TryFitVerticalDouble();
                break;

            case GameEnums.eTetrisStyleShape.VERTICAL_TRIPLE:
                TryFitVerticalTriple();
                break;
        }

        // Every successful branch adds at least one cell, so a count above zero means the shape
        // was placed.
        return m_PositionsChangedSinceLastFit.Count > 0;
    }

    /// <summary>
    /// After this the dictionary has no keys, so IsFull and any shape-specific fit would throw
    /// KeyNotFoundException on their indexer reads. ResetGroup re-adds all six keys and must run
    /// before them.
    /// </summary>
    public void CleanUp()
    {
        m_Positions.Clear();
        m_PositionsChangedSinceLastFit.Clear();
    }

    /// <summary>
    /// Reads each of the six keys through the indexer, so all must be present.
    /// </summary>
    public bool IsFull()
    {
        return  m_Positions[eTetrisGroupPosition.UPPER_LEFT] &&
                m_Positions[eTetrisGroupPosition.UPPER_RIGHT] &&
                m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] &&
                m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT] &&
                m_Positions[eTetrisGroupPosition.LOWER_LEFT] &&
                m_Positions[eTetrisGroupPosition.LOWER_RIGHT];
    }

    public void ResetGroup()
    {
        // Indexer assignment adds a missing key instead of throwing, so this also restores the
        // cells after CleanUp.
        m_Positions[eTetrisGroupPosition.UPPER_LEFT] = false;
        m_Positions[eTetrisGroupPosition.UPPER_RIGHT] = false;
        m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] = false;
        m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT] = false;
        m_Positions[eTetrisGroupPosition.LOWER_LEFT] = false;
        m_Positions[eTetrisGroupPosition.LOWER_RIGHT] = false;
    }
    
    /// <summary>
    /// Places a 2x2 block, trying the upper two rows and then the lower two. Both options use the
    /// middle row, so any filled middle cell blocks the cube outright. For example, with only
    /// UPPER_LEFT filled, the cube lands on the middle and lower rows.
    /// </summary>
    void TryFitCube()
    {  
        if (!m_Positions[eTetrisGroupPosition.UPPER_LEFT] && !m_Positions[eTetrisGroupPosition.UPPER_RIGHT] && !m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] && !m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT])
        {
            m_Positions[eTetrisGroupPosition.UPPER_LEFT] = true;
            m_Positions[eTetrisGroupPosition.UPPER_RIGHT] = true;
            m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] = true;
            m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.UPPER_LEFT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.UPPER_RIGHT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_LEFT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_RIGHT);
        }
        else if (!m_Positions[eTetrisGroupPosition.LOWER_LEFT] && !m_Positions[eTetrisGroupPosition.LOWER_RIGHT] && !m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] && !m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT])
        {
            m_Positions[eTetrisGroupPosition.LOWER_LEFT] = true;
            m_Positions[eTetrisGroupPosition.LOWER_RIGHT] = true;
            m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] = true;
            m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_LEFT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_RIGHT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.LOWER_LEFT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.LOWER_RIGHT);
        }
    }

    /// <summary>
    /// Takes the first empty cell in reading order; for example, after a horizontal double fills
    /// the upper row, a single goes to MIDDLE_LEFT. It fails only when the group is full.
    /// </summary>
    void TryFitSingle()
    {
        if (!m_Positions[eTetrisGroupPosition.UPPER_LEFT])
        {
            m_Positions[eTetrisGroupPosition.UPPER_LEFT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.UPPER_LEFT);
        }
        else if (!m_Positions[eTetrisGroupPosition.UPPER_RIGHT])
        {
            m_Positions[eTetrisGroupPosition.UPPER_RIGHT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.UPPER_RIGHT);
        }
        else if (!m_Positions[eTetrisGroupPosition.MIDDLE_LEFT])
        {
            m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_LEFT);
        }
        else if (!m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT])
        {
            m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_RIGHT);
        }
        else if (!m_Positions[eTetrisGroupPosition.LOWER_LEFT])
        {
            m_Positions[eTetrisGroupPosition.LOWER_LEFT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.LOWER_LEFT);
        }
        else if (!m_Positions[eTetrisGroupPosition.LOWER_RIGHT])
        {
            m_Positions[eTetrisGroupPosition.LOWER_RIGHT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.LOWER_RIGHT);
        }
    }

    /// <summary>
    /// Fills the topmost row whose two cells are both empty.
    /// </summary>
    void TryFitHorizontalDouble()
    {
        if (!m_Positions[eTetrisGroupPosition.UPPER_LEFT] && !m_Positions[eTetrisGroupPosition.UPPER_RIGHT])
        {
            m_Positions[eTetrisGroupPosition.UPPER_LEFT] = true;
            m_Positions[eTetrisGroupPosition.UPPER_RIGHT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.UPPER_LEFT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.UPPER_RIGHT);
        }
        else if (!m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] && !m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT])
        {
            m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] = true;
            m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_LEFT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_RIGHT);
        }
        else if (!m_Positions[eTetrisGroupPosition.LOWER_LEFT] && !m_Positions[eTetrisGroupPosition.LOWER_RIGHT])
        {
            m_Positions[eTetrisGroupPosition.LOWER_LEFT] = true;
            m_Positions[eTetrisGroupPosition.LOWER_RIGHT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.LOWER_LEFT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.LOWER_RIGHT);
        }
    }

    /// <summary>
    /// Tries the left column first, upper pair then lower pair, then the right column the same way.
    /// Example: with only MIDDLE_LEFT filled, both left options fail and the shape takes
    /// UPPER_RIGHT and MIDDLE_RIGHT.
    /// </summary>
    void TryFitVerticalDouble()
    {
        if (!m_Positions[eTetrisGroupPosition.UPPER_LEFT] && !m_Positions[eTetrisGroupPosition.MIDDLE_LEFT])
        {
            m_Positions[eTetrisGroupPosition.UPPER_LEFT] = true;
            m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] = true;


            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.UPPER_LEFT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_LEFT);
        }
        else if (!m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] && !m_Positions[eTetrisGroupPosition.LOWER_LEFT])
        {
            m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] = true;
            m_Positions[eTetrisGroupPosition.LOWER_LEFT] = true;


            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_LEFT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.LOWER_LEFT);
        }
        else if (!m_Positions[eTetrisGroupPosition.UPPER_RIGHT] && !m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT])
        {
            m_Positions[eTetrisGroupPosition.UPPER_RIGHT] = true;
            m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT] = true;


            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.UPPER_RIGHT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_RIGHT);
        }
        else if (!m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT] && !m_Positions[eTetrisGroupPosition.LOWER_RIGHT])
        {
            m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT] = true;
            m_Positions[eTetrisGroupPosition.LOWER_RIGHT] = true;


            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_RIGHT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.LOWER_RIGHT);
        }
    }

    /// <summary>
    /// Needs a whole empty column, left before right, so any filled cell in a column rules that
    /// column out.
    /// </summary>
    void TryFitVerticalTriple()
    {
        if (!m_Positions[eTetrisGroupPosition.UPPER_LEFT] && !m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] && !m_Positions[eTetrisGroupPosition.LOWER_LEFT])
        {
            m_Positions[eTetrisGroupPosition.UPPER_LEFT] = true;
            m_Positions[eTetrisGroupPosition.MIDDLE_LEFT] = true;
            m_Positions[eTetrisGroupPosition.LOWER_LEFT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.UPPER_LEFT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_LEFT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.LOWER_LEFT);
        }
        else if (!m_Positions[eTetrisGroupPosition.UPPER_RIGHT] && !m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT] && !m_Positions[eTetrisGroupPosition.LOWER_RIGHT])
        {
            m_Positions[eTetrisGroupPosition.UPPER_RIGHT] = true;
            m_Positions[eTetrisGroupPosition.MIDDLE_RIGHT] = true;
            m_Positions[eTetrisGroupPosition.LOWER_RIGHT] = true;

            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.UPPER_RIGHT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.MIDDLE_RIGHT);
            m_PositionsChangedSinceLastFit.Add(eTetrisGroupPosition.LOWER_RIGHT);
        }
    }
}
