namespace torneTec.PlatformManagement.PlatformObjects.Messages
{
}
