using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DJColourButtonController : MonoBehaviour
{
    // The set of colors used to update the dj buttons.
    private readonly Dictionary<GameEnums.eColour, Color> COLORS = new Dictionary<GameEnums.eColour, Color>()
    {
        { GameEnums.eColour.PINK, new Color(252f / 255f, 0, 1) },

        { GameEnums.eColour.RED, new Color(1f, 0f, 0f) },

        { GameEnums.eColour.ORANGE, new Color(1f, 180f / 255f, 1f / 255f) },

        { GameEnums.eColour.YELLOW, new Color(228f / 255f, 0.941f, 0f) },

        { GameEnums.eColour.GREEN, new Color(1f / 255f, 1, 85f / 255f) },

        { GameEnums.eColour.LIGHT_BLUE, new Color(1 / 255f, 222f / 255f, 1f) },

        { GameEnums.eColour.DARK_BLUE, new Color(0f, 72f / 255f, 1f) },
    };

    // The left button of the table
    [SerializeField] private DJColourButtonComponent m_LeftButton;
    public DJColourButtonComponent LeftButton { get { return m_LeftButton; } }

    // The right button of the table
    [SerializeField] private DJColourButtonComponent m_RightButton;
    public DJColourButtonComponent RightButton { get { return m_RightButton; } }

    // A cached list that contains the available colors at any given point.
    private List<GameEnums.eColour> m_AvailableColours = new List<GameEnums.eColour>()
    {
        GameEnums.eColour.PINK,
        GameEnums.eColour.RED,
        GameEnums.eColour.ORANGE,
        GameEnums.eColour.YELLOW,
        GameEnums.eColour.GREEN,
        GameEnums.eColour.LIGHT_BLUE,
        GameEnums.eColour.DARK_BLUE,
    };

    // This reference is needed to call UpdateSpecifiedColors if/when a DJ button is pressed.
    public DanceFloorController m_DanceFloorController;

    //updates a colour button
    public void ChangeColour(GameEnums.eColour previousColour, DJColourButtonComponent component, DJColourButtonComponent.DJButtonSideEnum side, bool isInitializing = false)
    {
        // While initializing, the button's own StartingColor is used instead of a random pick from
        // the pool.
        if (component != null)
        {
            KeyValuePair<GameEnums.eColour, Color> colour;
            if (!isInitializing && component != null)
            {

                //finds a new colour to fill this button.
                int index = UnityEngine.Random.Range(0, m_AvailableColours.Count);

                //if this isn't a base color add to avaible colors
                if (previousColour != GameEnums.eColour.NONE)
                {
                    // The old colour is added to the end of the list, past the range the index can
                    // reach.
                    m_AvailableColours.Add(previousColour);
                }

                //grabs the new colour
                colour = COLORS.FirstOrDefault(x => x.Key == m_AvailableColours[index]);
            }
            else
            {

                //on start grabs the default colour for the given button
                colour = COLORS.FirstOrDefault(x => x.Key == component.StartingColor);
            }

            //removes the new colour from the available colours list
            m_AvailableColours.Remove(colour.Key);

            //finally set this components new colour
            component.SetCurrentColour(colour);
        }

        //not during initialization push to the dancefloor aswell
        if (m_DanceFloorController != null && !isInitializing)
        {
            // The left button drives the colour-one tiles and the right button drives the
            // colour-two tiles of the current step. CurrentPattern has to be set, which
            // StartDanceFloorSequence does.
            m_DanceFloorController.UpdateSpecifiedColors((side == DJColourButtonComponent.DJButtonSideEnum.LEFT) ? m_DanceFloorController.CurrentPattern.CurrentStep.ColourOneLocations :
                                                                                                              m_DanceFloorController.CurrentPattern.CurrentStep.ColourTwoLocations,
                                                                                                                    component.CurrentColor.Value, side);
        }
    }
}
