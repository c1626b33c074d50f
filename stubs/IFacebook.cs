namespace IFacebook
{
}
