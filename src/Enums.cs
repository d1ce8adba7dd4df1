namespace Judoom
{
    // The folders GLS.GetOsFolder knows
    public enum OS_FOLDERS
    {
        MY_DOCUMENTS,
        MY_DOCS_JUDOOM,
        APP_DATA
    }

    // The document types GLS.GetFileType tells apart by extension
    public enum FILE_TYPE
    {
        FILE_OTHER,
        FILE_RTF,
        FILE_TEXT,
        FILE_DOCX,
        FILE_DOC,
        FILE_ODT
    }

    // What an ExpandedNodeOperations run over a tree does
    public enum TREE_ACTION
    {
        ACTION_SAVE,
        ACTION_RESTORE
    }
}
