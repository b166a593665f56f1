/*
 * Runs queued actions on a background loop that the constructor starts. Every 500 ms it starts at
 * most one queued action as its own task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace galratro.application {
  public class TaskHelper {
    private Queue<Action> queus = new Queue<Action>();
    private int _size;

    public TaskHelper(int size) {
      this._size = size;
      this.main();
    }

    public void add(Action action) {
      lock (this.queus) {
        this.queus.Enqueue(action);
      }
    }

    private void main() {
      Task.Factory.StartNew(() => {
        int _count = 0;

        while (true) {
          Task.Delay(500).Wait();

          lock (this.queus) {
          // With size 2, an action still starts while the count is 0, 1 or 2, so up to three can
          // run at once.
          if (_count <= this._size && this.queus.Count > 0) {
            _count += 1;

            Task.Factory.StartNew(this.queus.Dequeue())
                        .ContinueWith((Task) =>  {
                          _count--;
                        });
          }
          }
        }
      });
    }
  }
}
