// The part of ButtonOLD that holds its field: the address that a click on the object opens.
public partial class ButtonOLD
{
    public string goURL;
}
