/*
 * Exceptions for document and folder operations, each deriving from TellaLinException and taking
 * its message from a matching ExceptionResources entry. Constructors with arguments fill the entry
 * with string.Format; the two argument-free ones pass the resource text unformatted.
 */
using System;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.DocumentService
{
    public class DocumentExistsException : TellaLinException
    {
        /// <summary>
        /// The document name becomes placeholder 0 of the resource message.
        /// </summary>
        public DocumentExistsException(string name)
            : base(string.Format(ExceptionResources.DocumentExistsException, name))
        {
        }
    }

    [Serializable]
    public class FileNameMandatoryException : TellaLinException
    {
        /// <summary>
        /// No argument, so the message is the resource text unchanged.
        /// </summary>
        public FileNameMandatoryException()
            : base(ExceptionResources.FileNameMandatoryException)
        {
        }
    }

    [Serializable]
    public class FilePermissionException : TellaLinException
    {
        public FilePermissionException(string file)
            : base(string.Format(ExceptionResources.FilePermissionException, file))
        {
        }
    }

    public class FolderExistsException : TellaLinException
    {
        /// <summary>
        /// The folder name becomes placeholder 0 of the resource message.
        /// </summary>
        public FolderExistsException(string folder)
            : base(string.Format(ExceptionResources.FolderExistsException, folder))
        {
        }
    }

    [Serializable]
    public class FolderNameMandatoryException : TellaLinException
    {
        public FolderNameMandatoryException()
            : base(ExceptionResources.FolderNameMandatoryException)
        {
        }
    }

    [Serializable]
    public class FolderNotExistsException : TellaLinException
    {
        public FolderNotExistsException(string folder)
            : base(string.Format(ExceptionResources.FolderNotExistsException, folder))
        {
        }
    }

    [Serializable]
    public class FolderPermissionException : TellaLinException
    {
        public FolderPermissionException(string folder)
            : base(string.Format(ExceptionResources.FolderPermissionException, folder))
        {
        }
    }

    [Serializable]
    public class FolderDiffersException : TellaLinException
    {
        /// <summary>
        /// folder1 and folder2 fill placeholders 0 and 1 of the message, in that order.
        /// </summary>
        public FolderDiffersException(string folder1, string folder2)
            : base(string.Format(ExceptionResources.FolderDiffersException, folder1, folder2))
        {
        }
    }

    [Serializable]
    public class MaxDatabaseStorageExceededException : TellaLinException
    {
        /// <summary>
        /// size is an int formatted into the message; its unit is set by whoever throws it.
        /// </summary>
        public MaxDatabaseStorageExceededException(int size)
            : base(string.Format(ExceptionResources.MaxDatabaseStorageExceededException, size))
        {
        }
    }

    [Serializable]
    public class MaxFileSizeExceededException : TellaLinException
    {
        /// <summary>
        /// Same pattern as the storage limit: the int size is formatted into the message.
        /// </summary>
        public MaxFileSizeExceededException(int size)
            : base(string.Format(ExceptionResources.MaxFileSizeExceededException, size))
        {
        }
    }

}
