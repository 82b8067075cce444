/*
 * Looks up a ColumnConfiguration by its string key.
 */
namespace torneTec.Common.MessageHandler.Utilities
{
  internal interface IColumnConfigurations
  {
    ColumnConfiguration GetConfiguration(string key);
  }
}
