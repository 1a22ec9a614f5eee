/**
* @class BedroomFtux
* @brief class to handle the FTUX of the Bedroom
*/
public class BedroomFtux : BaseRoomFTUX
{
}
