// Stand-in for the IFacebook namespace that uxButton.cs and uxLayout.cs import; nothing of it is used.
namespace IFacebook
{
}
