using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines
{
    /// <summary>
    ///      Simple implementation of a Pipeline. 
    /// 
    ///      A pipeline is a collection of small tasks that are executed in order.
    ///      Tasks can be used for most tasks encapsuling a single step. 
    /// 
    ///      The purpose of this implementation is to 
    ///      provide an instrument for adding small modules 
    ///      in a simple manner.
    /// 
    ///      Each of the tasks in a pipelines must implement 
    ///      IPipelineTask.
    /// 
    ///      The execution of the tasks is wrapped for exceptions 
    ///      with the intent that if one of the tasks fails, 
    ///      the execution of the pipeline stops and an exception is 
    ///      thrown.
    /// </summary>
    public class Pipeline<T> : IPipeline<T>
    {
        private readonly ILoggingService _loggingService;

        public bool Debug { get; set; }
        public IPipelineTask<T>[] Tasks { get; set; }

        public Pipeline(IPipelineTask<T>[] tasks, ILoggingService loggingService)
        {
            _loggingService = loggingService;
            if (tasks == null) throw new ArgumentNullException("tasks");
            Tasks = tasks;
        }

        /// <seealso cref="IPipelineTask.Execute"/>
        public PipelineExecutionResult Execute(T subject)
        {
            // error starts undo. shouldUndo means an exception occurred and makes Execute throw
            // after undo.
            var error = false;
            var shouldUndo = false;

            Exception caughtException = null;

            var iterationStopWatch = new Stopwatch();
            var pipelineStopWatch = new Stopwatch();

            //Our returntype. As every task can return Success, Warning or Error, we must 
            //remember the latest non successful result
            var result = PipelineExecutionResult.Success;

            //executed tasks is remembered so that we can slide back if any of the tasks fails
            var executedTasks = new List<IPipelineTask<T>>();

            pipelineStopWatch.Start();

            foreach (var task in Tasks)
            {
                try
                {
                    // The task is recorded before it runs, so a task that throws or returns Error
                    // also gets its own Undo called.
                    executedTasks.Add(task);

                    iterationStopWatch.Reset();
                    iterationStopWatch.Start();

                    var pipelineExecutionResult = task.Execute(subject);

                    iterationStopWatch.Stop();

                    if(Debug)
                    {
                        _loggingService.Log<Pipeline<T>>(string.Format("Task completed in {0} ms: {1}", iterationStopWatch.ElapsedMilliseconds, task.GetType().FullName));
                    }

                    // A Warning does not stop the run. A later Warning or Error replaces it as the
                    // result.
                    if (pipelineExecutionResult == PipelineExecutionResult.Warning)
                    {
                        result = pipelineExecutionResult;
                    }
                    else if (pipelineExecutionResult == PipelineExecutionResult.Error)
                    {
                        // An Error result stops the run and undoes the executed tasks. Unlike an
                        // exception, it returns Error instead of throwing.
                        result = pipelineExecutionResult;
                        error = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    caughtException = e;
                    var message = string.Format("Exception occoured while processing pipeline '{0}'. See inner exception for details.", GetType().FullName);
                    Log(caughtException, message);
                    error = true;
                    shouldUndo = true;
                    break;
                }
            }

            if (error)
            {
                try
                {
                    // If undo throws, its exception replaces the task exception as the inner
                    // exception.
                    Undo(executedTasks, subject);
                }
                catch (Exception ex)
                {
                    shouldUndo = true;
                    caughtException = ex;
                    var message = string.Format("Exception occoured while undoing pipeline '{0}'. See inner exception for details.", GetType().FullName);
                    Log(caughtException, message);
                }
            }

            // Execute throws on any task or undo exception. The debug timing line is then skipped.
            if (shouldUndo)
                throw new PipelineException(string.Format("Exception occoured while processing pipeline '{0}'. See inner exception for details.", GetType().FullName), caughtException);

            pipelineStopWatch.Stop();

            if (Debug)
            {
                _loggingService.Log<Pipeline<T>>(string.Format("Pipeline completed in {0} ms.", pipelineStopWatch.ElapsedMilliseconds));
            }

            return result;
        }

        protected virtual void Log(Exception caughtException, string message)
        {
            _loggingService.Log<Pipeline<T>>(caughtException, message);
        }

        /// <summary>
        /// Undoes in reverse order of execution. Tasks that do not implement IUndoablePipelineTask
        /// are skipped.
        /// </summary>
        protected virtual void Undo(IList<IPipelineTask<T>> executedTasks, T subject)
        {
            var i = executedTasks.Count - 1;
            for (; i >= 0; i--)
            {
                var undoableTask = executedTasks[i] as IUndoablePipelineTask<T>;
                if (undoableTask != null)
                    undoableTask.Undo(subject);
            }
        }
    }
}
