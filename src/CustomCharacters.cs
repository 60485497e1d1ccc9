namespace CustomCharacters
{
}
