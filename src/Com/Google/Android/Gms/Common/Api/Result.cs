/*
 * Declares results that carry a Status, and callbacks that receive them.
 */
namespace Com.Google.Android.Gms.Common.Api
{
  public interface Result
  {
    Status getStatus();
  }

  public interface ResultCallback<R> where R : Result
  {
    void onResult(R result);
  }
}
